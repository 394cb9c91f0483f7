/*
 * Each frame, checks for colliders on the aim layers within one unit of this object, tinting the
 * aim HUD cyan and more opaque on a hit, otherwise faint white.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimHitPoint : MonoBehaviour {

	public Collider[] hitColliders;

	public bool aimHitPointActive;

	public LayerMask aimHitLayerMask;

	public Image aimHUD;


	void Update () {
		hitColliders = Physics.OverlapSphere (transform.position, 1, aimHitLayerMask);

		if (hitColliders.Length > 0) {
			aimHitPointActive = true;
			aimHUD.color = new Color32(10,255,255,190);
		} else {
			aimHitPointActive = false;
			aimHUD.color = new Color32(255,255,255,120);
		}
	}
}
