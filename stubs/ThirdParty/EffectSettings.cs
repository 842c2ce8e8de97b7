// Replacement of EffectSettings, the settings component of a bought effects pack that no registry serves.
// The scripts only hand it the missile's target (MainScreen.Eff_TrackMissiles); it keeps it.
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
}
