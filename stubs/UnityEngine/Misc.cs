// A plain stand-in for the Unity engine: animation states, audio, renderers and the nav mesh agent.
using System;
using System.Collections.Generic;

namespace UnityEngine {

[Serializable]
public class AnimationState {
	public string name;
	public float speed = 1, length = 1, time;
	public int layer;
	public WrapMode wrapMode;
	public bool playing;
}

// A state per name, made on first use; Once states end after their length, Loop states go on.
public class Animation : Behaviour {
	public List<AnimationState> states = new List<AnimationState>();

	public AnimationState this[string name] {
		get {
			foreach (var s in states) if (s.name == name) return s;
			var state = new AnimationState { name = name };
			states.Add(state);
			return state;
		}
	}
	public void CrossFade (string name, float fadeLength = 0.3f) {
		var state = this[name];
		foreach (var s in states) if (s != state && s.layer == state.layer) s.playing = false;
		Play(state);
	}
	public void Blend (string name, float targetWeight = 1, float fadeLength = 0.3f) { Play(this[name]); }
	static void Play (AnimationState state) {
		if (state.playing) return;
		state.playing = true;
		state.time = 0;
	}
	public bool IsPlaying (string name) {
		foreach (var s in states) if (s.name == name) return s.playing;
		return false;
	}
	public void Stop () { foreach (var s in states) s.playing = false; }
	internal void Tick (float deltaTime) {
		foreach (var s in states)
			if (s.playing) {
				s.time += deltaTime * s.speed;
				if (s.wrapMode != WrapMode.Loop && s.time >= s.length) s.playing = false;
			}
	}
}

public class AnimationClip : Object {}
public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public float volume = 1;
	public int plays;
	public void Play () { plays++; }
	public void PlayOneShot (AudioClip clip, float volumeScale = 1) { plays++; }
}

public class Renderer : Component {
	public bool enabled = true;
}

// Walks straight to its destination at its speed on the ground plane, facing the way it goes, and
// comes to rest within stoppingDistance.
public class NavMeshAgent : Behaviour {
	public float speed = 3.5f, stoppingDistance;
	public Vector3 destination;
	public bool hasDestination;

	public bool SetDestination (Vector3 target) {
		destination = target;
		hasDestination = true;
		return true;
	}
	Vector3 ToDestination () {
		var to = destination - transform.position;
		to.y = 0;
		return to;
	}
	public float remainingDistance { get { return hasDestination ? ToDestination().magnitude : 0; } }
	internal void Tick (float deltaTime) {
		var to = ToDestination();
		float distance = to.magnitude;
		if (!hasDestination || distance <= stoppingDistance || distance == 0) return;
		transform.position = transform.position + to / distance * Mathf.Min(speed * deltaTime, distance);
		transform.rotation = Quaternion.LookRotation(to);
	}
}
}
