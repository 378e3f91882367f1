// Stand-ins for the four image effects that EffectController switches, not the effects themselves:
// plain behaviours that can be enabled and disabled; nothing is drawn.
using UnityEngine;

public class Generate2DReflection : MonoBehaviour
{
}

public class GlowEffectThreshold_26 : MonoBehaviour
{
}

public class MotionBlurEdge : MonoBehaviour
{
}

public class ColorCorrectionEffect : MonoBehaviour
{
}
