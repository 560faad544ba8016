/*
 * An empty script; the tests check only its inherited enabled flag.
 */
using UnityEngine;

public class LetterLauncher : MonoBehaviour
{
}
