// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and its coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Component : Object
	{
		[NonSerialized] internal GameObject itsGameObject;

		public GameObject gameObject { get { return itsGameObject; } }
		public Transform transform { get { return itsGameObject.transform; } }
		public string tag { get { return itsGameObject.tag; } set { itsGameObject.tag = value; } }
		public new string name { get { return itsGameObject.name; } set { itsGameObject.name = value; } }

		public Component GetComponent(Type type) { return itsGameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return itsGameObject.GetComponent<T>(); }
		public Renderer renderer { get { return itsGameObject.renderer; } }
		public AudioSource audio { get { return itsGameObject.audio; } }
		public Camera camera { get { return itsGameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return itsGameObject.particleEmitter; } }

		public void SendMessage(string methodName) { itsGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { itsGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { itsGameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool isAwake;
		[NonSerialized] internal bool isStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return Driver.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Driver.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal double resumeTime;
		internal Coroutine waitFor;
	}
}
