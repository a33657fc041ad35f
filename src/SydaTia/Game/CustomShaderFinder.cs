/*
 * Declares a Unity component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CustomShaderFinder : MonoBehaviour
    {
    }
}
