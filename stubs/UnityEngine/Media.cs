// Stand-in for Unity 4's renderers, materials, meshes, textures, audio, animation, animator and particles:
// they draw and sound nothing and keep the state the game sets and reads; playing lasts the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = { new Material() };

		// A unit cube scaled by the object's world scale.
		public Bounds bounds { get { return new Bounds { extents = transform.lossyScale * 0.5f }; } }

		// Like Unity, the first use gives this renderer its own copies, so instances do not share colours.
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
					if (shared[i] != null && shared[i].owner != this)
						shared[i] = new Material(shared[i]) { owner = this };
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set
			{
				Material[] m = materials;
				if (m.Length == 0)
					m = new Material[1];
				m[0] = value;
				materials = m;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	// Nothing reads a line's points back, so they are not kept.
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Renderer owner;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetColor(string property, Color color) { colors[property] = color; }
		// Texture offset and scale only move the picture, which nothing reads back.
		public void SetTextureOffset(string property, Vector2 offset) { }
		public void SetTextureScale(string property, Vector2 scale) { }
	}

	public class Mesh : Object
	{
		public int subMeshCount = 1;
	}

	public class MeshFilter : Component
	{
		Mesh current;

		public Mesh mesh
		{
			get { return current ?? (current = new Mesh()); }
			set { current = value; }
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object { }

	// Plays in real time at its pitch; its (placeholder) clip ends after 1 s unless it loops.
	public class AudioSource : Behaviour
	{
		const float Length = 1f;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		float currentPitch = 1f;
		bool playing;
		float position, lastUpdate;

		public float pitch
		{
			get { return currentPitch; }
			set { Advance(); currentPitch = value; }
		}

		public bool isPlaying { get { Advance(); return playing; } }

		// Starts again from the beginning, or goes on from where Pause left it.
		public void Play()
		{
			Advance();
			if (playing)
				position = 0f;
			lastUpdate = Time.realtimeSinceStartup;
			playing = true;
		}

		public void Pause() { Advance(); playing = false; }

		public void Stop() { playing = false; position = 0f; }

		void Advance()
		{
			if (!playing)
				return;
			position += (Time.realtimeSinceStartup - lastUpdate) * Math.Abs(currentPitch);
			lastUpdate = Time.realtimeSinceStartup;
			if (position >= Length)
			{
				if (loop)
					position %= Length;
				else
					Stop();
			}
		}
	}

	// One clip of a legacy Animation; time runs with Time.time at its speed and the clip stops (rewound) at its end.
	public class AnimationState
	{
		public float length = 1f;
		public float speed = 1f;
		bool playing;
		float baseTime, startedAt;

		public float time
		{
			get { return IsPlaying() ? baseTime + (Time.time - startedAt) * speed : baseTime; }
			set { baseTime = value; startedAt = Time.time; }
		}

		internal bool IsPlaying()
		{
			float t = baseTime + (Time.time - startedAt) * speed;
			if (playing && (t >= length || t < 0f))
				Stop();
			return playing;
		}

		internal void Play()
		{
			if (!IsPlaying())
				time = baseTime;
			playing = true;
		}

		internal void Stop() { playing = false; baseTime = 0f; }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

		// Host-facing: the length of a clip (1 s where none is set). The first clip named is the one Play() plays.
		public void SetClipLength(string clip, float seconds) { this[clip].length = seconds; }

		public AnimationState this[string clip]
		{
			get
			{
				AnimationState state;
				if (!clips.TryGetValue(clip, out state))
					clips[clip] = state = new AnimationState();
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in clips.Values)
					if (state.IsPlaying())
						return true;
				return false;
			}
		}

		public bool IsPlaying(string clip) { return clips.ContainsKey(clip) && clips[clip].IsPlaying(); }

		public bool Play()
		{
			foreach (string clip in clips.Keys)
				return Play(clip);
			return Play("");
		}

		// Stops the other clips, as Unity's default play mode does.
		public bool Play(string clip)
		{
			AnimationState state = this[clip];
			foreach (AnimationState other in clips.Values)
				if (other != state)
					other.Stop();
			state.Play();
			return true;
		}

		public void CrossFade(string clip) { Play(clip); }
		public void CrossFade(string clip, float fadeLength) { Play(clip); }

		public void Rewind()
		{
			foreach (AnimationState state in clips.Values)
				state.time = 0f;
		}

		public void Rewind(string clip) { this[clip].time = 0f; }

		public void Stop()
		{
			foreach (AnimationState state in clips.Values)
				state.Stop();
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime;
		public float length;

		public bool IsName(string name) { return this.name == name; }
	}

	// Keeps its parameters; a trigger or bool set true enters the state that the parameter leads to (the host
	// maps parameters to states, else the state has the parameter's name). Each state lasts its clip's length of
	// Time.time (1 s where none is set); a triggered state then falls back to defaultState, a bool's state stays
	// until the bool is set false.
	public class Animator : Behaviour
	{
		// Host-facing: the state the animator starts and rests in.
		public string defaultState = "";
		Dictionary<string, string> statesOf = new Dictionary<string, string>(), nextOf = new Dictionary<string, string>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>(), lengths = new Dictionary<string, float>();
		string state, lastBool;
		float stateStart;
		bool triggered;

		// Host-facing: a trigger or bool named parameter leads to this state.
		public void MapState(string parameter, string state) { statesOf[parameter] = state; }

		// Host-facing: this state's clip leads on to the next state.
		public void ChainState(string state, string next) { nextOf[state] = next; }

		// Host-facing: the length of a state's clip (1 s where none is set).
		public void SetClipLength(string state, float seconds) { lengths[state] = seconds; }

		public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
		public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		// Nothing reads an integer parameter back.
		public void SetInteger(string name, int value) { }

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			if (value || lastBool == name)
				lastBool = value ? name : null;
			if (value && CurrentState != StateOf(name))
				Enter(StateOf(name), false);
			else if (!value && CurrentState == StateOf(name))
				Enter(defaultState, false);
		}

		public void SetTrigger(string name) { Enter(StateOf(name), true); }

		public void StopPlayback() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			string name = CurrentState;
			return new AnimatorStateInfo { name = name, normalizedTime = (Time.time - stateStart) / LengthOf(name), length = LengthOf(name) };
		}

		string StateOf(string parameter) { string s; return statesOf.TryGetValue(parameter, out s) ? s : parameter; }

		float LengthOf(string state) { float l; return lengths.TryGetValue(state, out l) ? l : 1f; }

		string CurrentState
		{
			get
			{
				if (state == null)
					Enter(defaultState, false);
				// After its clip a chained state goes on to the next one, a triggered state to the state of the bool
				// set last (still set), else to the default one.
				string next;
				if (!nextOf.TryGetValue(state, out next) && triggered)
					next = lastBool != null ? StateOf(lastBool) : defaultState;
				if (next != null && Time.time - stateStart >= LengthOf(state))
				{
					float end = stateStart + LengthOf(state);
					Enter(next, false);
					stateStart = end;
				}
				return state;
			}
		}

		void Enter(string name, bool byTrigger)
		{
			state = name;
			stateStart = Time.time;
			triggered = byTrigger;
		}
	}

	// Plays for duration seconds of Time.time after Play unless it loops.
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop;
		public bool enableEmission = true;
		bool playing;
		float startedAt;

		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }

		public void Play() { Play(true); }

		// A system that is playing goes on.
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				if (!system.isPlaying)
				{
					system.playing = true;
					system.startedAt = Time.time;
				}
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.playing = false;
		}

		// Sets the system to the given time and leaves it paused.
		public void Simulate(float t) { playing = false; }

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
	}
}
