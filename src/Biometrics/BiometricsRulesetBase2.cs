/*
 * An empty abstract MonoBehaviour base in the Biometrics namespace, with no members.
 */
using UnityEngine;

namespace Biometrics
{
    public abstract class BiometricsRulesetBase2: MonoBehaviour
    {
    }
}
