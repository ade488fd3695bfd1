/*
 * Caches the blur effect and animator on this object at start; FinishCamera destroys both, where
 * present, and then removes this script too.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PlayIntro : MonoBehaviour {
    public BlurOptimized blur;
    public Animator animator;
	// Use this for initialization
	void Start () {
        blur = GetComponent<BlurOptimized>();
        animator = GetComponent<Animator>();
	}

	public void FinishCamera () {
        if (blur != null) {
            Destroy(blur);
        }
        if (animator != null) {
            Destroy(animator);
        }
        Destroy(this);
    }
}
