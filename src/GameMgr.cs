/*
 * Drives a Unity demo scene from UI controls, swapping shaders and textures on a cube's renderers
 * and a character's skinned renderers, and tuning the main camera's post-process bloom. Start must
 * run first. It finds both objects by name, caches their renderers, records each one's original
 * shader and wires every button and slider. A damage click starts a short timer that Update counts
 * down, and the cube goes back to its default shader when the timer runs out. The grayscale toggle
 * swaps the shader on every character material, and the alpha slider writes to materials only
 * while that toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

public class GameMgr : MonoBehaviour
{
    public Button TakeDamageBtn = null;
    public Button ChrImgChangeBtn = null;
    public Button ChangeGrayBtn = null ;
    /// <summary>
    /// Selects which resource texture ChrImgChange applies. The flag flips before loading, so the
    /// first click loads "m0367".
    /// </summary>
    private bool m_IsCatImg = true ;
    private GameObject m_Cube_TexAddColor = null ;
    private MeshRenderer[] m_CubeMRList = null ;
    /// <summary>
    /// These static shader fields are shared by every instance of the class, and each Start
    /// overwrites them.
    /// </summary>
    static public Shader g_CubeDefaultShader ;
    static public Shader g_MyUnlitAlphaShader ;
    /// <summary>
    /// Solid red tint passed to the transparent shader as _AddColor during the hit flash.
    /// </summary>
    private Color m_CalcColor ;
    /// <summary>
    /// Seconds left in the hit flash; zero or below means no flash is running.
    /// </summary>
    private float m_DamageTimer = 0 ;
    private GameObject m_Hero = null ;
    private SkinnedMeshRenderer[] m_SMRList = null ;
    static public Shader g_DefaultShader ;
    static public Shader g_GrayscaleShader ;
    /// <summary>
    /// True while the character uses the grayscale shader; OnAlphaSlider checks it.
    /// </summary>
    private bool m_IsStone = false ;
    public Slider AlphaSlider = null ;
    public float m_AlphaVal = 1.0f ;
    public Button PostProcessOnOffBtn = null ;
    public Slider PostProcessSlider = null ;
    /// <summary>
    /// Starts false, so Start disables the volume until the first toggle.
    /// </summary>
    private bool m_IsPostProcess = false ;  
    // Start is called before the first frame update
    void Start() {
        m_Cube_TexAddColor = GameObject.Find("Cube_TexAddColor");
        if ( m_Cube_TexAddColor != null ) {
            m_CubeMRList = m_Cube_TexAddColor.GetComponentsInChildren<MeshRenderer>();
        }
        if ( m_CubeMRList != null && 0 < m_CubeMRList.Length ) {
            // Only the first renderer's shader is kept, and it is read before any swap, so
            // restoring brings back the original.
            g_CubeDefaultShader = m_CubeMRList[0].material.shader ;
        }
        // Shader.Find returns null if the shader is not found, and OnTakeDamage then changes
        // nothing.
        g_MyUnlitAlphaShader = Shader.Find("Unlit/MyTransparent");
        m_CalcColor = new Color(1,0,0,1);
        
        m_Hero = GameObject.Find("Pc_Jojo_Skin_01");
        if ( m_Hero != null ) {
            m_SMRList = m_Hero.GetComponentsInChildren<SkinnedMeshRenderer>();
        }
        if ( m_SMRList != null && 0 < m_SMRList.Length ) {
            g_DefaultShader = m_SMRList[0].material.shader ;
        }
        g_GrayscaleShader = Shader.Find("Unlit/MyGrayTransparent");

        if ( TakeDamageBtn != null ) { TakeDamageBtn.onClick.AddListener(OnTakeDamage); }
        if ( ChrImgChangeBtn != null ) { ChrImgChangeBtn.onClick.AddListener(ChrImgChange); }
        if ( ChangeGrayBtn != null ) { ChangeGrayBtn.onClick.AddListener(ChangeGrayColor); }
        if ( AlphaSlider != null ) { 
            AlphaSlider.onValueChanged.AddListener(OnAlphaSlider); 
            // The value is set after the listener is attached, so the change passes through
            // OnAlphaSlider and is stored in m_AlphaVal.
            AlphaSlider.value = m_AlphaVal ;
        }
        if ( PostProcessOnOffBtn != null ) { PostProcessOnOffBtn.onClick.AddListener(PostProcessOnOff); }
        if ( PostProcessSlider != null ) { 
            Bloom settingBloom = null ;
            Camera.main.GetComponent<PostProcessVolume>().profile.TryGetSettings<Bloom>(out settingBloom);

            PostProcessSlider.onValueChanged.AddListener(OnPostProcess); 
            // Bloom intensity is shown on the slider divided by 30, so an intensity of 15 shows as
            // 0.5. OnPostProcess applies the reverse.
            PostProcessSlider.value = settingBloom.intensity.value / 30.0f ;

        }
        // Applies the starting post-process state to the camera volume.
        if ( m_IsPostProcess ) {
            Camera.main.GetComponent<PostProcessVolume>().enabled = true ;
        } else {
            Camera.main.GetComponent<PostProcessVolume>().enabled = false ;
        }
    }
    // Update is called once per frame
    void Update() {
        UpdateTakeDmg();       
    }

    void OnTakeDamage() {
        // A 0.15 second flash lasts roughly nine frames at 60 fps before UpdateTakeDmg restores
        // the shader. A repeated hit resets the timer.
        m_DamageTimer = 0.15f ;
        for ( int ii=0; ii<m_CubeMRList.Length; ii++ ) {
            if ( g_MyUnlitAlphaShader != null ) {
                // The shader is assigned only when it differs, but the color is set on every hit.
                if ( m_CubeMRList[ii].material.shader != g_MyUnlitAlphaShader ) {
                    m_CubeMRList[ii].material.shader = g_MyUnlitAlphaShader ;
                }
                m_CubeMRList[ii].material.SetColor("_AddColor", m_CalcColor);
            }
        }
    }                                           
    void UpdateTakeDmg() {
        // The countdown runs only while the timer is positive, so the restore happens once, on the
        // frame it crosses zero. For example, 0.15 becomes 0.133 at 60 fps, and so on until it
        // reaches zero or below.
        if ( 0 < m_DamageTimer ) {   
            m_DamageTimer -= Time.deltaTime;
            if ( m_DamageTimer <= 0 ) {
                for ( int ii=0; ii<m_CubeMRList.Length; ii++ ) {
                    if ( g_CubeDefaultShader != null && m_CubeMRList[ii].material.shader != g_CubeDefaultShader ) {
                        m_CubeMRList[ii].material.shader = g_CubeDefaultShader ;
                    }
                }
            }
        }
    }    
                                                                                                                                                                            
    void ChrImgChange() {
        m_IsCatImg = !m_IsCatImg ;
        Texture disTexture = null;
        if ( m_IsCatImg ) {
            disTexture = (Texture)Resources.Load("m0423");
        } else {
            disTexture = (Texture)Resources.Load("m0367");
        }
        // Resources.Load returns null for a missing asset, which would clear the texture.
        if ( m_CubeMRList != null ) {
            for ( int ii=0; ii<m_CubeMRList.Length ; ii++ ) {
                m_CubeMRList[ii].material.mainTexture = disTexture;   
            }   
        }          
    }

    void ChangeGrayColor() {
        m_IsStone = !m_IsStone ;
        if ( m_IsStone ) {
            for ( int ii=0; ii<m_SMRList.Length; ii++ ) {
                // すべてのMaterialのshaderをg_GrayscaleShaderに変更する
                Material[] disMaterialArray = m_SMRList[ii].materials ;
                for ( int jj=0; jj<disMaterialArray.Length; jj++ ) {
                    if ( g_GrayscaleShader != null && disMaterialArray[jj].shader != g_GrayscaleShader ) {
                        disMaterialArray[jj].shader = g_GrayscaleShader ;       
                    }
                }
            }
        } else {
            for ( int ii=0; ii<m_SMRList.Length; ii++ ) {
                Material[] disMaterialArray = m_SMRList[ii].materials ;
                for ( int jj=0; jj<disMaterialArray.Length; jj++ ) {
                    // Puts back the shader cached from the first skinned renderer at Start.
                    if ( g_DefaultShader != null && disMaterialArray[jj].shader != g_DefaultShader ) {
                        disMaterialArray[jj].shader = g_DefaultShader ;
                    }
                }
            }
        }
    }

    void OnAlphaSlider( float value ) {
        m_AlphaVal = value ;
        // The alpha reaches the materials only in grayscale mode.
        if ( m_IsStone ) {
            for ( int ii=0; ii<m_SMRList.Length; ii++ ) {
                // すべてのMaterialのAlpha値を変更する
                foreach ( Material disMat in m_SMRList[ii].materials ) {
                    disMat.SetFloat("_AlphaValue",m_AlphaVal);
                }
            }
        }
    }

    void PostProcessOnOff() {
        m_IsPostProcess = !m_IsPostProcess ;
        if ( m_IsPostProcess ) {
            Camera.main.GetComponent<PostProcessVolume>().enabled = true ;
        } else {
            // Disabling the volume turns the effect off but keeps the bloom setting.
            Camera.main.GetComponent<PostProcessVolume>().enabled = false ;
        }
    }
    void OnPostProcess( float value ) {
        Bloom settingBloom = null ;
        Camera.main.GetComponent<PostProcessVolume>().profile.TryGetSettings<Bloom>(out settingBloom);
        // The slider value is scaled by 30, so 0.2 gives a bloom intensity of 6.
        settingBloom.intensity.value = value * 30.0f ;
    }

}
