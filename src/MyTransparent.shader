Shader "Unlit/MyTransparent"
{
    Properties {
        _MainTex ("Texture", 2D) = "white" {}
        _AddColor ("Add Color", Color) = (0,0,0,0)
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
            fixed4 _AddColor;
            fixed4 frag( v2f_img i ) : SV_Target {
                return tex2D(_MainTex, i.uv) + _AddColor;
            }
            ENDCG
        }
    }
}
