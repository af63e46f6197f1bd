// Stand-in for NGUI's EventDelegate (the UI library can't be had here): a callback, or a component's method called by name, that lists of listeners run.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback();

	private Callback mCallback;

	public EventDelegate(Callback call) {
		mCallback = call;
	}

	/// <summary>
	/// Binds the named method without parameters, whatever its access, declared on the target's type or a base type.
	/// </summary>
	public EventDelegate(MonoBehaviour target, string methodName) {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = target.GetType(); type != null; type = type.BaseType) {
			MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
			if (method != null) {
				mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, method);
				return;
			}
		}
		throw new MissingMethodException(target.GetType().FullName, methodName);
	}

	/// <summary>
	/// A callback whose component has been destroyed is skipped.
	/// </summary>
	public void Execute() {
		UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
		if (!ReferenceEquals(owner, null) && owner == null)
			return;
		mCallback();
	}

	public override bool Equals(object obj) {
		EventDelegate other = obj as EventDelegate;
		return other != null && ReferenceEquals(mCallback.Target, other.mCallback.Target)
			&& mCallback.Method.MethodHandle.Equals(other.mCallback.Method.MethodHandle);
	}

	public override int GetHashCode() {
		return HashCode.Combine(RuntimeHelpers.GetHashCode(mCallback.Target), mCallback.Method.MethodHandle);
	}

	public static void Add(List<EventDelegate> list, Callback callback) {
		Add(list, new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, EventDelegate del) {
		if (!list.Contains(del))
			list.Add(del);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback) {
		return list.Remove(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate del) {
		return list.Remove(del);
	}

	/// <summary>
	/// Runs the listeners listed when the run starts, each once; one removed by an earlier listener is not run.
	/// </summary>
	public static void Execute(List<EventDelegate> list) {
		EventDelegate[] listed = list.ToArray();
		foreach (EventDelegate del in listed) {
			if (list.Contains(del))
				del.Execute();
		}
	}
}
