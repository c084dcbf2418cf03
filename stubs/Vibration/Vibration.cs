// Stand-in for the device vibration plugin (Vibration): no motor here, each call is printed and counted.
using UnityEngine;

public static class Vibration
{
	public static int Count;

	public static void Vibrate(long milliseconds)
	{
		Count++;
		Debug.Log("Vibration: " + milliseconds + " ms");
	}
}
