/*
 * A MenuNode subtype with nothing of its own, so it behaves exactly like MenuNode.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class MenuChild : MenuNode
    {
    }
}
