/*
 * Serializable player profile: name, cash, the car list, and selectedCar as an index into allCars.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerInfo
{
	public string name;
	public int cash;
	public Code.Racer.Car.CarInfo[] allCars;
	public int selectedCar;
}
