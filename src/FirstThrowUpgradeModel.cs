/*
 * Plain data for one first-throw level: its price and its distance.
 */
using UnityEngine;

public class FirstThrowUpgradeModel {
	public double upgradeCost;
	public float distance;
}
