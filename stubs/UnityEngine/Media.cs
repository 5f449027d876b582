// A plain stand-in for the Unity engine, which is not rebuilt here: camera, renderer, sound and
// animation. Nothing is drawn or played; a sound played or an animator parameter set is written
// as a line for the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    // An orthographic camera, orthographicSize units from its middle to the top of the view.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth, pixelHeight;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        float height => 2 * orthographicSize;
        float width => height * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 middle = transform.position;
            return new Vector3(middle.x + (position.x / pixelWidth - 0.5f) * width, middle.y + (position.y / pixelHeight - 0.5f) * height, middle.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 middle = transform.position;
            return new Vector3(((position.x - middle.x) / width + 0.5f) * pixelWidth, ((position.y - middle.y) / height + 0.5f) * pixelHeight, position.z - middle.z);
        }
    }

    public class Renderer : Component
    {
        public Bounds bounds;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Log($"sound {name} {clip?.name}");
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;

        public bool GetBool(string name) => bools?.GetValueOrDefault(name) ?? false;

        // A bool is written only when it changes.
        public void SetBool(string name, bool value)
        {
            bools ??= new Dictionary<string, bool>();
            if (bools.GetValueOrDefault(name) != value)
            {
                bools[name] = value;
                Engine.Log($"animator {this.name} {name} {value}");
            }
        }

        public void SetTrigger(string name) => Engine.Log($"animator {this.name} {name} trigger");
    }
}
