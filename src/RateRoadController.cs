/*
 * Holds one public Animator reference and defines no behaviour of its own.
 */
using UnityEngine;

public class RateRoadController : MonoBehaviour {

	public Animator vanDammAnimator;
}
