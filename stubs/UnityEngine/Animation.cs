// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// Animation and audio as timers: nothing moves or sounds, but states and sources play for their
// clip's length, and animation events call their functions when their time passes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;
	}

	// Art is not shipped: a clip is its name, length (1 s unless set) and events.
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get; set; } = 1f;

		public void AddEvent(AnimationEvent evt)
		{
			int i = events.Count;
			while (i > 0 && events[i - 1].time > evt.time)
				i--;
			events.Insert(i, evt);
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal readonly string name;
		internal bool playing;
		internal int playId;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; private set; }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }

		internal void Begin()
		{
			time = 0f;
			playing = true;
			playId++;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[NotCopied] internal List<AnimationState> states = new List<AnimationState>();
		[NotCopied] readonly List<AnimationState> queue = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.playing)
						return true;
				return false;
			}
		}

		// A clip the object was not given gets a blank 1 s placeholder (art is not shipped).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s is null)
				{
					AnimationClip placeholder = new AnimationClip();
					placeholder.name = name;
					s = new AnimationState(placeholder, name);
					states.Add(s);
				}
				return s;
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states)
				if (s.name == name)
					return s;
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = Find(newName);
			if (!(old is null))
				states.Remove(old);
			states.Add(new AnimationState(clip, newName));
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return !(s is null) && s.playing;
		}

		// Plays the default clip.
		public bool Play()
		{
			if (clip is null)
				return false;
			if (Find(clip.name) is null)
				states.Add(new AnimationState(clip, clip.name));
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			foreach (AnimationState other in states)
				if (!ReferenceEquals(other, s))
					other.playing = false;
			queue.Clear();
			s.Begin();
			return true;
		}

		public bool CrossFade(string animation)
		{
			return Play(animation);
		}

		public bool CrossFade(string animation, float fadeLength)
		{
			return Play(animation);
		}

		// Plays after what is playing now has ended.
		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = this[animation];
			if (isPlaying)
				queue.Add(s);
			else
				Play(animation);
			return s;
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.playing = false;
				s.time = 0f;
			}
			queue.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		internal override void OnWake()
		{
			if (playAutomatically && !(clip is null))
				Play();
		}

		internal override void CopiedFrom(Component original)
		{
			foreach (AnimationState s in ((Animation)original).states)
			{
				AnimationState copy = new AnimationState(s.clip, s.name);
				copy.wrapMode = s.wrapMode;
				copy.speed = s.speed;
				states.Add(copy);
			}
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing || destroyed)
					continue;
				int id = s.playId;
				float prev = s.time;
				float now = prev + dt * s.speed;
				s.time = now;
				float len = s.length;
				bool repeats = s.wrapMode == WrapMode.Loop && len > 0f;
				foreach (AnimationEvent e in s.clip.events.ToArray())
				{
					if (repeats)
					{
						for (float t = e.time + (float)Math.Floor(prev / len) * len; t < now; t += len)
							if (t >= prev)
								Fire(e);
					}
					else
					{
						float t = Math.Min(e.time, len);
						if (prev <= t && (t < now || (t >= len && now >= len)) && !(prev >= len && prev > 0f))
							Fire(e);
					}
					if (s.playId != id || !s.playing)
						break;
				}
				if (s.playId != id || !s.playing)
					continue;
				if (!repeats && s.wrapMode != WrapMode.ClampForever && now >= len)
				{
					s.playing = false;
					s.time = 0f;
					if (queue.Count > 0 && !isPlaying)
					{
						AnimationState next = queue[0];
						queue.RemoveAt(0);
						next.Begin();
					}
				}
			}
		}

		void Fire(AnimationEvent e)
		{
			if (!(go is null) && go.isActive)
				World.Send(go, 0, e.functionName, false, null, SendMessageOptions.RequireReceiver);
		}
	}

	// Art is not shipped: a clip is its name and length (1 s unless set).
	public sealed class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NotCopied] bool playing;
		[NotCopied] float remaining;
		[NotCopied] readonly List<float> oneShots = new List<float>();
		static readonly AudioClip placeholder = new AudioClip();

		public bool isPlaying { get { return playing || oneShots.Count > 0; } }

		internal override void OnWake()
		{
			if (!(clip is null))
				Play();
		}

		// Without a clip it plays as a 1 s placeholder (art is not shipped).
		public void Play()
		{
			playing = true;
			remaining = clip is null ? Duration(placeholder) : Duration(clip);
		}

		public void Stop()
		{
			playing = false;
			oneShots.Clear();
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (!(clip is null))
				oneShots.Add(Duration(clip));
		}

		float Duration(AudioClip c)
		{
			return pitch > 0f ? c.length / pitch : c.length;
		}

		// Real (unscaled) time, as the engine's audio plays on while time is scaled.
		internal void Advance(float dt)
		{
			if (playing && !loop)
			{
				remaining -= dt;
				if (remaining <= 0f)
					playing = false;
			}
			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				oneShots[i] -= dt;
				if (oneShots[i] <= 0f)
					oneShots.RemoveAt(i);
			}
		}
	}
}
