/*
 * Checks GameMgr by rebuilding the scene with Scene.Load, then pressing buttons, moving sliders
 * and advancing time with Scene.Frame. Results are read back from the shader names and stored
 * properties of every material under the cube and hero objects, and from the camera volume's
 * enabled flag and bloom intensity. Helpers gather those materials by object name and run the
 * shared assertions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

// One class, since the stand-in's scene is static.
public class GameMgrTests {
    /// <summary>
    /// Collects the materials of every renderer under the named object, recursing through its
    /// children: 2 for the cube, 4 for the hero.
    /// </summary>
    static Material[] Materials( string name ) {
        return GameObject.Find(name).GetComponentsInChildren<Renderer>().SelectMany(x => x.materials).ToArray();
    }

    static void AssertShader( string objName, string shaderName ) {
        Assert.All(Materials(objName), x => Assert.Equal(shaderName, x.shader.name));
    }

    static PostProcessVolume Volume() {
        return Camera.main.GetComponent<PostProcessVolume>();
    }

    /// <summary>
    /// Reads the Bloom that Load placed in the camera volume's profile.
    /// </summary>
    static float Intensity() {
        Volume().profile.TryGetSettings(out Bloom bloom);
        return bloom.intensity.value ;
    }

    static void AssertRedFlash() {
        AssertShader("Cube_TexAddColor", "Unlit/MyTransparent");
        Assert.All(Materials("Cube_TexAddColor"), x => Assert.Equal(new Color(1, 0, 0, 1), x.properties["_AddColor"]));
    }

    [Fact]
    public void StartTurnsVolumeOffAndShowsBloomOnSlider() {
        GameMgr mgr = Scene.Load();
        Assert.False(Volume().enabled);
        Assert.Equal(0.5f, mgr.PostProcessSlider.value);
        Assert.Equal(15f, Intensity());
    }

    [Fact]
    public void TakeDamageFlashesCubeRedFor015Seconds() {
        GameMgr mgr = Scene.Load();
        mgr.TakeDamageBtn.onClick.Invoke();
        AssertRedFlash();
        // After 0.1 s of the 0.15 s the cube is still red; the second frame brings the total to
        // 0.2 s, past the limit.
        Scene.Frame(mgr, 0.1f);
        AssertRedFlash();
        Scene.Frame(mgr, 0.1f);
        AssertShader("Cube_TexAddColor", "Standard");

        // A press during the flash starts the 0.15 s over.
        mgr = Scene.Load();
        mgr.TakeDamageBtn.onClick.Invoke();
        // 0.14 s is still inside the flash. After the second press, 0.1 s is still red even though
        // 0.24 s have passed since the first press; the further 0.06 s brings the total since the
        // restart to 0.16 s.
        Scene.Frame(mgr, 0.14f);
        AssertRedFlash();
        mgr.TakeDamageBtn.onClick.Invoke();
        Scene.Frame(mgr, 0.1f);
        AssertRedFlash();
        Scene.Frame(mgr, 0.06f);
        AssertShader("Cube_TexAddColor", "Standard");
    }

    [Fact]
    public void ChangeImageSwapsCubeTexture() {
        GameMgr mgr = Scene.Load();
        mgr.ChrImgChangeBtn.onClick.Invoke();
        // The first press gives m0367 and the second gives m0423.
        Assert.All(Materials("Cube_TexAddColor"), x => Assert.Equal("m0367", x.mainTexture.name));
        mgr.ChrImgChangeBtn.onClick.Invoke();
        Assert.All(Materials("Cube_TexAddColor"), x => Assert.Equal("m0423", x.mainTexture.name));
    }

    [Fact]
    public void GrayTurnsHeroToStoneAndBack() {
        GameMgr mgr = Scene.Load();
        mgr.ChangeGrayBtn.onClick.Invoke();
        Assert.Equal(4, Materials("Pc_Jojo_Skin_01").Length);
        AssertShader("Pc_Jojo_Skin_01", "Unlit/MyGrayTransparent");
        mgr.ChangeGrayBtn.onClick.Invoke();
        AssertShader("Pc_Jojo_Skin_01", "Standard");
    }

    [Fact]
    public void AlphaSliderSetsAlphaOnlyInGrayMode() {
        GameMgr mgr = Scene.Load();
        // 0.4 differs from the slider's starting 0, so listeners do run; the check is that GameMgr
        // stores nothing outside gray mode.
        mgr.AlphaSlider.value = 0.4f ;
        Assert.All(Materials("Pc_Jojo_Skin_01"), x => Assert.False(x.properties.ContainsKey("_AlphaValue")));
        mgr.ChangeGrayBtn.onClick.Invoke();
        // A different value from 0.4, so the listener fires again.
        mgr.AlphaSlider.value = 0.3f ;
        Assert.All(Materials("Pc_Jojo_Skin_01"), x => Assert.Equal(0.3f, x.properties["_AlphaValue"]));
    }

    [Fact]
    public void PostProcessButtonTogglesVolume() {
        GameMgr mgr = Scene.Load();
        mgr.PostProcessOnOffBtn.onClick.Invoke();
        // Start left the volume off, so the first press turns it on.
        Assert.True(Volume().enabled);
        mgr.PostProcessOnOffBtn.onClick.Invoke();
        Assert.False(Volume().enabled);
    }

    [Fact]
    public void BloomSliderSetsIntensity() {
        GameMgr mgr = Scene.Load();
        // Together with the Start test, where slider 0.5 goes with intensity 15, this expects
        // intensity to be 30 times the slider value: 0.2 gives 6.
        mgr.PostProcessSlider.value = 0.2f ;
        Assert.Equal(6f, Intensity(), 0.0001f);
    }
}
