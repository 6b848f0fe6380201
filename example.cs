/*
 * Creates a MyCliClass, prints both events' payloads, sets IntegerProp once per argument, then
 * prints the last value.
 */
#:project src/num.csproj
using num;

using (MyCliClass c = new MyCliClass())
{
	c.FuncPtrEvent += p => Console.WriteLine("FuncPtrEvent: " + string.Join(", ", p));
	c.ListenerEvent += p => Console.WriteLine("ListenerEvent: " + string.Join(", ", p));
	foreach (string a in args)
	{
		// int.Parse throws on a non-numeric argument.
		c.IntegerProp = int.Parse(a);
	}
	Console.WriteLine("IntegerProp: " + c.IntegerProp);
}
