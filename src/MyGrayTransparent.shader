Shader "Unlit/MyGrayTransparent"
{
    Properties {
        _MainTex ("Texture", 2D) = "white" {}
        _AlphaValue ("Alpha", Range(0,1)) = 1
    }
    SubShader {
        Tags { "Queue"="Transparent" }
        ZWrite Off
        Blend SrcAlpha OneMinusSrcAlpha
        Pass {
            CGPROGRAM
            #pragma vertex vert_img
            #pragma fragment frag
            #include "UnityCG.cginc"
            sampler2D _MainTex;
            float _AlphaValue;
            fixed4 frag( v2f_img i ) : SV_Target {
                fixed4 col = tex2D(_MainTex, i.uv);
                fixed gray = Luminance(col.rgb);
                return fixed4(gray, gray, gray, col.a * _AlphaValue);
            }
            ENDCG
        }
    }
}
