/*
 * Reads the device battery charge by parsing a Linux sysfs capacity file as an integer.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public class BatteryCS : MonoBehaviour
{
	[DllImport("__Internal")]
	private static extern string GetBatteryLevel();

	public static int GetBattery()
	{
		try 
		{
			string battery_power = File.ReadAllText("/sys/class/power_supply/battery/capacity");
			
			int iPower = int.Parse(battery_power);
			return iPower;
		} 
		catch (Exception e)
		{
			Debug.Log("Failed to read battery power; " + e.Message);
		}

		// -1 marks any read or parse failure.
		return -1;
	}	
}
