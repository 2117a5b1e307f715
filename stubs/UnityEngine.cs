// Stand-in for the Unity engine, not Unity itself: only the members that src/GameMgr.cs and the
// example host use. Values are stored and read back and listeners are called; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public string name ;
    }

    public class GameObject : Object {
        static public List<GameObject> g_SceneList = new List<GameObject>();
        private List<Component> m_ComponentList = new List<Component>();
        private List<GameObject> m_ChildList = new List<GameObject>();
        public GameObject( string name, GameObject parent = null ) {
            this.name = name ;
            if ( parent != null ) { parent.m_ChildList.Add(this); }
            g_SceneList.Add(this);
        }
        static public GameObject Find( string name ) {
            return g_SceneList.Find(x => x.name == name);
        }
        public T AddComponent<T>() where T : Component, new() {
            T comp = new T();
            comp.gameObject = this ;
            m_ComponentList.Add(comp);
            return comp ;
        }
        public T GetComponent<T>() {
            return m_ComponentList.OfType<T>().FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() {
            return m_ComponentList.OfType<T>().Concat(m_ChildList.SelectMany(x => x.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject ;
        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component {
        public bool enabled = true ;
    }

    public class Camera : Component {
        static public Camera main {
            // Returns the first Camera component in the scene list, with no tag check; Unity's
            // Camera.main returns the first enabled camera tagged MainCamera.
            get { return GameObject.g_SceneList.Select(x => x.GetComponent<Camera>()).FirstOrDefault(x => x != null); }
        }
    }

    public class Renderer : Component {
        public Material[] materials ;
        /// <summary>
        /// Returns the shared materials[0] itself; Unity's Renderer.material instead gives the
        /// renderer its own instance of that material.
        /// </summary>
        public Material material { get { return materials[0]; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object {
        public Shader shader ;
        public Texture mainTexture ;
        // What SetColor and SetFloat were given, for a host to read back.
        public Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material( Shader shader ) {
            this.shader = shader ;
        }
        public void SetColor( string name, Color value ) { properties[name] = value ; }
        public void SetFloat( string name, float value ) { properties[name] = value ; }
    }

    public class Shader : Object {
        static public Shader Find( string name ) {
            foreach ( string path in Directory.GetFiles(AppContext.BaseDirectory, "*.shader") ) {
                if ( File.ReadLines(path).First().StartsWith("Shader \"" + name + "\"") ) {
                    return new Shader { name = name };
                }
            }
            return null ;
        }
    }

    public class Texture : Object { }

    public record struct Color( float r, float g, float b, float a );

    static public class Resources {
        static public Object Load( string path ) {
            // Any file with that base name under Resources yields a new Texture; Unity's
            // Resources.Load returns the stored asset, whatever its type.
            if ( 0 < Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").Length ) {
                return new Texture { name = path };
            }
            return null ;
        }
    }

    /// <summary>
    /// A settable field here; in Unity Time.deltaTime is read-only and set by the engine each
    /// frame.
    /// </summary>
    static public class Time {
        static public float deltaTime ;
    }
}

namespace UnityEngine.Events {
    public class UnityEvent {
        private Action m_Calls ;
        public void AddListener( Action call ) { m_Calls += call ; }
        public void Invoke() { m_Calls?.Invoke(); }
    }

    public class UnityEvent<T0> {
        private Action<T0> m_Calls ;
        public void AddListener( Action<T0> call ) { m_Calls += call ; }
        public void Invoke( T0 arg0 ) { m_Calls?.Invoke(arg0); }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Button : MonoBehaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : MonoBehaviour {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float m_Value = 0 ;
        // Clamped to 0..1; listeners are called only on a change.
        public float value {
            get { return m_Value ; }
            set {
                float clamped = Math.Clamp(value, 0f, 1f);
                if ( clamped != m_Value ) {
                    m_Value = clamped ;
                    onValueChanged.Invoke(m_Value);
                }
            }
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing {
    public class FloatParameter { public float value ; }

    public class Bloom {
        public FloatParameter intensity = new FloatParameter();
    }

    public class PostProcessProfile {
        public List<object> settings = new List<object>();
        public bool TryGetSettings<T>( out T outSetting ) {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null ;
        }
    }

    public class PostProcessVolume : MonoBehaviour {
        public PostProcessProfile profile = new PostProcessProfile();
    }
}
