// The native half of MyCliClass: its state and the functions MyCliClass calls.
namespace num
{
	internal unsafe struct MyNativeClass
	{
		public int mInt;
		public void* mLsn;
		public delegate*<void*, int, void> mFuncPtr, mListener;
	}

	internal static unsafe class Program
	{
		public static int getInt(MyNativeClass* p)
		{
			return p->mInt;
		}

		public static void setInt(MyNativeClass* p, int value)
		{
			p->mInt = value;
			p->mFuncPtr(p->mLsn, value);
			p->mListener(p->mLsn, value);
		}
	}
}
