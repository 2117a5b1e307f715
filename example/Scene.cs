// Example host: does the Unity editor's part. It lays out the scene that GameMgr looks up, calls
// Start and Update as Unity does, and turns typed lines into button presses and slider moves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

static public class Scene {
    /// <summary>
    /// Creates a new GameObject, which registers itself in the static scene list, and returns the
    /// new component. Passing a parent links the object as a child, so GetComponentsInChildren on
    /// the parent reaches it.
    /// </summary>
    static T Add<T>( string name, GameObject parent = null ) where T : Component, new() {
        return new GameObject(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Runs a parameterless, non-public instance method by name through reflection, the way Unity
    /// calls Start and Update.
    /// </summary>
    static void Call( GameMgr mgr, string method ) {
        typeof(GameMgr).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mgr, null);
    }

    static public GameMgr Load() {
        // The scene list is static, so it is cleared first; each Load, including each test's, then
        // starts with only its own objects.
        GameObject.g_SceneList.Clear();
        Shader standard = new Shader { name = "Standard" };
        GameObject cube = new GameObject("Cube_TexAddColor");
        GameObject hero = new GameObject("Pc_Jojo_Skin_01");
        // Two children each: the cube ends up with 2 materials and the hero with 4, all using the
        // Standard shader.
        for ( int ii=0; ii<2; ii++ ) {
            Add<MeshRenderer>("Cube" + ii, cube).materials = new Material[] { new Material(standard) };
            Add<SkinnedMeshRenderer>("Body" + ii, hero).materials = new Material[] { new Material(standard), new Material(standard) };
        }
        Bloom bloom = new Bloom { intensity = { value = 15 } };
        Add<Camera>("Main Camera").gameObject.AddComponent<PostProcessVolume>().profile.settings.Add(bloom);

        // Every GameMgr field is assigned before Start runs at the end of Load.
        GameMgr mgr = Add<GameMgr>("GameMgr");
        mgr.TakeDamageBtn = Add<Button>("TakeDamageBtn");
        mgr.ChrImgChangeBtn = Add<Button>("ChrImgChangeBtn");
        mgr.ChangeGrayBtn = Add<Button>("ChangeGrayBtn");
        mgr.PostProcessOnOffBtn = Add<Button>("PostProcessOnOffBtn");
        mgr.AlphaSlider = Add<Slider>("AlphaSlider");
        mgr.PostProcessSlider = Add<Slider>("PostProcessSlider");
        Call(mgr, "Start");
        return mgr ;
    }

    static public void Frame( GameMgr mgr, float deltaTime ) {
        // Set before Update, so Update reads this frame's step.
        Time.deltaTime = deltaTime ;
        Call(mgr, "Update");
    }

    // Each line presses a button or moves a slider; then the state is printed and a 0.1 s frame runs.
    static void Main() {
        GameMgr mgr = Load();
        // Only the first renderer's first material is read for printing.
        Material cube = GameObject.Find("Cube_TexAddColor").GetComponentsInChildren<Renderer>()[0].material ;
        Material hero = GameObject.Find("Pc_Jojo_Skin_01").GetComponentsInChildren<Renderer>()[0].material ;
        PostProcessVolume volume = Camera.main.GetComponent<PostProcessVolume>();
        // Gets the same Bloom instance that Load added, so changes made to it show up when it is
        // printed.
        volume.profile.TryGetSettings(out Bloom bloom);
        string line ;
        while ( (line = Console.ReadLine()) != null ) {
            // Empty entries are removed, so repeated spaces still give two words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // For example, "alpha 0.4" sets AlphaSlider to 0.4. "bloom 2" is clamped to 1 by the
            // slider. A name that matches no slider changes nothing.
            if ( words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float val) ) {
                Slider slider = words[0] == "alpha" ? mgr.AlphaSlider : words[0] == "bloom" ? mgr.PostProcessSlider : null ;
                if ( slider != null ) { slider.value = val ; }
            }
            // The whole trimmed line must match exactly, so a slider line selects no button.
            Button btn = line.Trim() switch { "damage" => mgr.TakeDamageBtn, "image" => mgr.ChrImgChangeBtn,
                "gray" => mgr.ChangeGrayBtn, "post" => mgr.PostProcessOnOffBtn, _ => null };
            btn?.onClick.Invoke();
            // A property that has not been set yet prints as empty, as does a missing texture.
            Console.WriteLine($"cube {cube.shader.name} {cube.properties.GetValueOrDefault("_AddColor")} {cube.mainTexture?.name}"
                + $" | hero {hero.shader.name} {hero.properties.GetValueOrDefault("_AlphaValue")}"
                + $" | volume {(volume.enabled ? "on" : "off")} bloom {bloom.intensity.value}");
            // The frame runs after printing, so each printed line shows the state before time
            // moves on by 0.1 s.
            Frame(mgr, 0.1f);
        }
    }
}
