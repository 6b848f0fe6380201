/*
 * Wraps a MyNativeClass value kept in unmanaged memory and exposes it as a disposable managed
 * object. The constructor stores a GCHandle to this wrapper and pointers to two static callbacks
 * in that memory. When the static callback FuncPtr or Listener is invoked with that handle, it
 * recovers the wrapper and raises FuncPtrEvent or ListenerEvent. IntegerProp reads and writes
 * through Program helpers that are given the native pointer. Dispose frees the handle and the
 * memory.
 */
namespace num
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	public sealed partial class MyCliClass : IDisposable
	{
		[Category("NuM")]
		[Description("NuM property test")]
		public int IntegerProp 
		{
			get
			{
				unsafe
				{
					return Program.getInt(mNative);
				} 
			}

			set
			{
				unsafe
				{
					Program.setInt(mNative, value);
				} 
			}
		}
		
		public delegate void MyFuncPtrEventHandler(List<Object> p);
		protected MyFuncPtrEventHandler OnFuncPtrEvent;

		public event MyFuncPtrEventHandler FuncPtrEvent
		{
			// The lock on this instance keeps concurrent add and remove calls from overwriting
			// each other's combined delegate.
			add { lock (this) OnFuncPtrEvent = (MyFuncPtrEventHandler)Delegate.Combine(OnFuncPtrEvent, value); }
			remove { lock (this) OnFuncPtrEvent = (MyFuncPtrEventHandler)Delegate.Remove(OnFuncPtrEvent, value); }
		}

		private void raise_FuncPtrEvent(List<Object> p)
		{
			// Reading the field once into a local means a handler removed on another thread
			// between the check and the call cannot cause a null invocation.
			MyFuncPtrEventHandler evt = OnFuncPtrEvent;
			if (null != evt) evt(p);
		}

		/// <summary>
		/// lsn is the handle stored in mLsn, and value is boxed as the single element of the list
		/// passed to handlers.
		/// </summary>
		unsafe private static void FuncPtr(void* lsn, int value)
		{
			((MyCliClass)GCHandle.FromIntPtr((IntPtr)lsn).Target).raise_FuncPtrEvent(new List<Object> { value });
		}

		public delegate void MyListenerEventHandler(Dictionary<Object, Object> p);
		protected MyListenerEventHandler OnListenerEvent;

		public event MyListenerEventHandler ListenerEvent
		{
			add { lock (this) OnListenerEvent = (MyListenerEventHandler)Delegate.Combine(OnListenerEvent, value); }
			remove { lock (this) OnListenerEvent = (MyListenerEventHandler)Delegate.Remove(OnListenerEvent, value); }
		}

		private void raise_ListenerEvent(Dictionary<Object, Object> p)
		{
			MyListenerEventHandler evt = OnListenerEvent;
			if (null != evt) evt(p);
		}

		/// <summary>
		/// Handlers receive value under the key "IntegerProp".
		/// </summary>
		unsafe private static void Listener(void* lsn, int value)
		{
			((MyCliClass)GCHandle.FromIntPtr((IntPtr)lsn).Target).raise_ListenerEvent(new Dictionary<Object, Object> { { "IntegerProp", value } });
		}

		unsafe private MyNativeClass* mNative;
		unsafe private void* mLsn;

		public MyCliClass()
		{
			unsafe
			{
				mNative = (MyNativeClass*)Marshal.AllocHGlobal(sizeof(MyNativeClass));
				// The handle keeps this wrapper reachable until Dispose_ frees it, and its IntPtr
				// form lets the static callbacks find the instance.
				mLsn = (void*)GCHandle.ToIntPtr(GCHandle.Alloc(this));
				*mNative = new MyNativeClass() { mLsn = mLsn, mFuncPtr = &FuncPtr, mListener = &Listener };
			}
		}

		private void Dispose_()
		{
			unsafe
			{
				GCHandle.FromIntPtr((IntPtr)mLsn).Free();
				Marshal.FreeHGlobal((IntPtr)mNative);
			}
		}

		protected void Dispose(bool disposing)
		{
			// With disposing false nothing is freed, so the handle and memory are released only
			// through the public Dispose.
			if (disposing)
			{
				Dispose_();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
