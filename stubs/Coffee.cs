// Stand-in for Coffee.UIExtensions' UIDissolve effect: keeps its dissolve location, draws nothing.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIDissolve : MonoBehaviour { public float location; }
}
