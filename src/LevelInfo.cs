/*
 * Unity component carrying three public level numbers, with no behavior of its own.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

	public int min_level;
	public int max_level;
	public int class_level;
}
