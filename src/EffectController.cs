/*
 * Turns the reflection, glow, motion blur and color correction effects off whenever the quality
 * level is below Good and back on otherwise, checking every frame so a quality change applies at
 * once.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {

	public Generate2DReflection generate2dReflection;
	public GlowEffectThreshold_26 glowEffect;
	public MotionBlurEdge motionBlur;
	public ColorCorrectionEffect colorCorrection;
	
	// Update is called once per frame
	void Update () {
	
		if(QualitySettings.currentLevel < QualityLevel.Good) {
		
			// Unassigned effects are skipped, so any of the four fields may be left empty.
			if(generate2dReflection) {
				generate2dReflection.enabled = false;	
			}
			
			if(glowEffect) {
				glowEffect.enabled = false;
			}
			
			if(motionBlur) {
				motionBlur.enabled = false;
			}
			
			if(colorCorrection) {
				colorCorrection.enabled = false;
			}
		}
		else {
			if(generate2dReflection) {
				generate2dReflection.enabled = true;
			}
			
			if(glowEffect) {
				glowEffect.enabled = true;
			}
			
			if(motionBlur) {
				motionBlur.enabled = true;
			}
			
			if(colorCorrection) {
				colorCorrection.enabled = true;
			}
		}
	}
}
