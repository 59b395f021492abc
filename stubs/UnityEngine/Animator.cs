// Stand-in for UnityEngine.Animator. The controllers are engine assets the project lacks, so each animator
// gets a small state table from the scene: its first state, transitions on a trigger or a bool (from a state
// or from any state, null) and the state that follows when a clip ends.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		class Transition { public string from, param, to; public bool value; }
		readonly List<Transition> transitions = new List<Transition>();
		readonly Dictionary<string, string> afterClip = new Dictionary<string, string>();
		readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		string state = "";
		float stateTime;
		public float speed = 1;

		public void SetState(string first) { state = first; stateTime = 0; }
		public void AddTransition(string from, string param, string to, bool value = true) { transitions.Add(new Transition { from = from, param = param, to = to, value = value }); }
		public void AddClip(string name, float length, string next) { lengths[name] = length; if (next != null) afterClip[name] = next; }
		public string CurrentState { get { return state; } }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetTrigger(string name) { triggers.Add(name); }
		public void Play(string stateName) { SetState(stateName); }
		public static int StringToHash(string name) { return name.GetHashCode(); }

		float Length { get { float l; return lengths.TryGetValue(state, out l) ? l : 1; } }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state, stateTime / Length, Length); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

		// Run by the engine once a frame, after Update. A trigger that no transition takes this frame lapses.
		internal void Advance(float dt)
		{
			stateTime += dt * speed;
			Transition taken = transitions.Find(t => (t.from == null ? t.to != state : t.from == state) &&
				(triggers.Contains(t.param) || bools.ContainsKey(t.param) && bools[t.param] == t.value));
			triggers.Clear();
			string next;
			if (taken != null) SetState(taken.to);
			else if (stateTime >= Length && afterClip.TryGetValue(state, out next)) SetState(next);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		public float normalizedTime { get; }
		public float length { get; }
		internal AnimatorStateInfo(string state, float normalizedTime, float length) { this.state = state; this.normalizedTime = normalizedTime; this.length = length; }
		public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
		public int nameHash { get { return Animator.StringToHash("Base Layer." + state); } }
	}

	public struct AnimatorTransitionInfo
	{
		public int nameHash { get; }
		public float normalizedTime { get; }
	}
}
