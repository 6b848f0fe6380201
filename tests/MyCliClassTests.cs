/*
 * Checks that MyCliClass reads back IntegerProp, raises both events with a new value, stops
 * calling a removed handler, and becomes collectable after Dispose.
 */
namespace num
{
	using System;
	using System.Collections.Generic;
	using Xunit;

	public class MyCliClassTests
	{
		[Fact]
		public void IntegerPropReadsBack()
		{
			using (MyCliClass c = new MyCliClass())
			{
				c.IntegerProp = 7;
				Assert.Equal(7, c.IntegerProp);
			}
		}

		[Fact]
		public void NewValueRaisesBothEventsUntilRemoved()
		{
			List<Object> list = null;
			Dictionary<Object, Object> dict = null;
			// Stored in a variable so the same delegate instance can be removed later.
			MyCliClass.MyFuncPtrEventHandler f = p => list = p;
			using (MyCliClass c = new MyCliClass())
			{
				c.FuncPtrEvent += f;
				c.ListenerEvent += p => dict = p;
				c.IntegerProp = 5;
				Assert.Equal(new List<Object> { 5 }, list);
				Assert.Equal(5, dict["IntegerProp"]);
				c.FuncPtrEvent -= f;
				c.IntegerProp = 6;
				// list still holds 5, so the removed handler was not called for 6.
				Assert.Equal(new List<Object> { 5 }, list);
				Assert.Equal(6, dict["IntegerProp"]);
			}
		}

		[Fact]
		public void DisposeFreesTheListenerHandle()
		{
			WeakReference w = Disposed();
			GC.Collect();
			Assert.False(w.IsAlive);
		}

		/// <summary>
		/// Creates and disposes the object in its own method, so the test keeps only the weak
		/// reference to it.
		/// </summary>
		static WeakReference Disposed()
		{
			MyCliClass c = new MyCliClass();
			c.Dispose();
			return new WeakReference(c);
		}
	}
}
