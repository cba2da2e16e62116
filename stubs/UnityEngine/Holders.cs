// Stand-in for Unity's renderer, physics, sound, GUI texture and curve types (namespace
// UnityEngine): plain holders of the fields that the scripts set. No drawing, physics or sound.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class AudioSource : Component
	{
		/// <summary>
		/// loop starts true in this stub, unlike Unity, where a new AudioSource does not loop.
		/// </summary>
		public bool loop = true;

		public void Play()
		{
			Console.WriteLine("AudioSource " + gameObject.components.IndexOf(this) + " plays");
		}
	}

	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Texture
	{
	}

	public class Texture2D : Texture
	{
		public byte[] bytes;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}
}
