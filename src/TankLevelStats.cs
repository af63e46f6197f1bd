/*
 * Holds one level's stat values and the gold paid to upgrade from that level.
 */
using UnityEngine;

public class TankLevelStats : MonoBehaviour {
	public int health;
	public int speed;
	public int damage;
	public int fireRate;
	public int upgradePrice;
}
