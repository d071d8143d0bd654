/*
 * Runs custom Coroutine objects from Update rather than through Unity's scheduler. Each frame,
 * every active coroutine whose owning behaviour is enabled and active moves one step, and what it
 * yields decides where it waits. A yielded float parks it for that many seconds, an IEnumerator or
 * Coroutine parks it until that one is done, a WWW parks it until the download finishes, and null
 * resumes it next frame. Parked coroutines return to the active list once their condition holds
 * and resume on the following Update. Each waiting list is paired index by index with an argument
 * list, and every removal drops both entries together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DalrilinCoroutine : SingletonBehaviour<DalrilinCoroutine>
{
	private static List<Coroutine>	coroutines			  = new List<Coroutine>();
	private static List<Coroutine>	coroutinesWaiting	  = new List<Coroutine>();
	private static List<float>		coroutinesWaitingArgument = new List<float>();
	private static List<Coroutine>	coroutinesChained	  = new List<Coroutine>();
	private static List<Coroutine>	coroutinesChainedArgument = new List<Coroutine>();
	private static List<Coroutine>	coroutinesWWW		  = new List<Coroutine>();
	private static List<WWW>		coroutinesWWWArgument = new List<WWW>();
	
	public static void Add(Coroutine coroutine)
	{
		coroutines.Add(coroutine);
	}
	
	/// <summary>
	/// Searches the active, waiting, chained and WWW lists in that order and removes the first
	/// match only; an unknown coroutine is ignored.
	/// </summary>
	public static void Remove(Coroutine coroutine)
	{
		var index = coroutines.IndexOf(coroutine);
		
		if (index != -1)
		{
			coroutines.RemoveAt(index);
			return;
		}
		
		index = coroutinesWaiting.IndexOf(coroutine);
		
		if (index != -1)
		{
			coroutinesWaiting.RemoveAt(index);
			coroutinesWaitingArgument.RemoveAt(index);
			return;
		}
		
		index = coroutinesChained.IndexOf(coroutine);
		
		if (index != -1)
		{
			coroutinesChained.RemoveAt(index);
			coroutinesChainedArgument.RemoveAt(index);
			return;
		}
		
		index = coroutinesWWW.IndexOf(coroutine);
		
		if (index != -1)
		{
			coroutinesWWW.RemoveAt(index);
			coroutinesWWWArgument.RemoveAt(index);
			return;
		}
	}
	
	void Update()
	{
		
		for (int i = 0; i < coroutines.Count; ++i)
		{
			// A destroyed owner drops the coroutine; --i keeps the loop from skipping the element
			// that shifts into slot i.
			if  (coroutines[i].MonoBehaviour == null)
			{
				coroutines.RemoveAt(i);
				--i;
				continue;
			}
			
			// Coroutines of disabled or inactive owners stay listed but are not advanced, so they
			// continue where they stopped once reenabled.
			if  (!coroutines[i].MonoBehaviour.enabled ||
			     !coroutines[i].MonoBehaviour.gameObject.activeInHierarchy)
				continue;
			
			coroutines[i].Next();
			
			if (!coroutines[i].IsDone)
			{
				var arg = coroutines[i].Current;
				
				if      (arg == null)
					continue;
				else if (arg is float)
				{
					coroutinesWaiting.Add(coroutines[i]);
					coroutinesWaitingArgument.Add((float) arg);
					coroutines.RemoveAt(i);
					--i;
				}
				else if (arg is IEnumerator)
				{
					coroutinesChained.Add(coroutines[i]);
					// A yielded IEnumerator is wrapped with the same owner, and the parent waits
					// on the wrapper's IsDone.
					coroutinesChainedArgument.Add(Coroutine.Create(coroutines[i].MonoBehaviour, (IEnumerator) arg));
					coroutines.RemoveAt(i);
					--i;
				}
				else if (arg is Coroutine)
				{
					coroutinesChained.Add(coroutines[i]);
					coroutinesChainedArgument.Add((Coroutine) arg);
					coroutines.RemoveAt(i);
					--i;
				}
				else if (arg is WWW)
				{
					coroutinesWWW.Add(coroutines[i]);
					coroutinesWWWArgument.Add((WWW) arg);
					coroutines.RemoveAt(i);
					--i;
				}
				else
				{
					// Any other yielded type throws, which ends the rest of this frame's Update.
					throw new NotSupportedException("Unexpected object of type " + arg.GetType() + " yielded from coroutine.");
				}
			}
			else
			{
				coroutines.RemoveAt(i);
				--i;
			}
		}
		
		for (int i = 0; i < coroutinesWaiting.Count; ++i)
		{
			// Timers tick whether or not the owner is enabled. Yielding 0.5f at 60 fps loses about
			// 0.0167 per frame and is released after about 30 frames; yielding 0 is released in
			// the same frame and runs again on the next Update, like null.
			if (coroutinesWaitingArgument[i] > 0)
				coroutinesWaitingArgument[i] -= Time.deltaTime;
			else
			{
				coroutines.Add(coroutinesWaiting[i]);
				coroutinesWaiting.RemoveAt(i);
				coroutinesWaitingArgument.RemoveAt(i);
				--i;
			}
		}
		
		for (int i = 0; i < coroutinesChained.Count; ++i)
		{
			if (coroutinesChainedArgument[i].IsDone)
			{
				coroutines.Add(coroutinesChained[i]);
				coroutinesChained.RemoveAt(i);
				coroutinesChainedArgument.RemoveAt(i);
				--i;
			}
		}
		
		for (int i = 0; i < coroutinesWWW.Count; ++i)
		{
			if (coroutinesWWWArgument[i].isDone)
			{
				coroutines.Add(coroutinesWWW[i]);
				coroutinesWWW.RemoveAt(i);
				coroutinesWWWArgument.RemoveAt(i);
				--i;
			}
		}
	}
	
}
