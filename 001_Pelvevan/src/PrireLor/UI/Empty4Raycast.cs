/*
 * A graphic that draws no mesh, so it catches UI raycasts while showing nothing on screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrireLor.UI
{
    public class Empty4Raycast : MaskableGraphic
    {
        protected Empty4Raycast()
        {
            useLegacyMeshGeneration = false;
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }
}
