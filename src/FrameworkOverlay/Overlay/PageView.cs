/*
 * An empty MonoBehaviour base that PageController holds as the page's view.
 */
using UnityEngine;

namespace FrameworkOverlay
{
    public abstract class PageView : MonoBehaviour
    {
    }
}
