using UnityEngine;

/// <summary>
/// Screen transition referenced by gotomenu; gotomenu does nothing yet, so neither does this.
/// </summary>
public class ScreenTranstition : MonoBehaviour
{
}
