// Stand-in for the Unity engine's components: 2D physics, renderers, camera, animation, audio
// (no sound device: a one-shot is printed) and the canvas.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1f;
    public bool isKinematic;
}

// A box of the size the scene sets, centred on its object.
public class Collider2D : Component
{
    public bool isTrigger;
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public GameObject gameObject;
}

public class Renderer : Component
{
    public bool isVisible;
}

public class TrailRenderer : Renderer
{
    public string sortingLayerName;
    public int sortingOrder;
}

public class Camera : Component
{
    public float orthographicSize = 5f;
    public static Camera main => Engine.All<Camera>().FirstOrDefault();
}

public class Animation : Component
{
    // Host side: each clip's length in seconds, set by the scene, and the clip played last.
    public Dictionary<string, float> clips = new();
    public string clip;
    float end;

    public bool isPlaying => Time.time < end;

    public void Play(string animation)
    {
        clip = animation;
        end = Time.time + clips[animation];
    }
}

public class AudioClip : Object
{
}

public class AudioSource : Component
{
    public float volume = 1f;

    // Nothing here starts a clip through Play, so no source is ever playing one.
    public bool isPlaying => false;
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name + " at volume " + volume);
}

public class Sprite : Object
{
}

public class Canvas : Component
{
    public bool enabled = true;
}
