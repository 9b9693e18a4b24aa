/*
 * A weak reference whose TypedTarget casts Target to T, giving null once a reference-type target
 * has been collected.
 */
using System;

namespace Utils.Memory
{
	public class GenericWeakReference<T> : WeakReference
	{
	    public GenericWeakReference(T target) : base(target) {}
		
		public T TypedTarget{get{return (T)this.Target;}}
	}			
}
