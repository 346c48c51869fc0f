using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// Emits no vertices, so it draws nothing yet still takes part in raycasts as a Graphic.
    /// </summary>
    public class GraphicCast : Graphic
    {

		//overlay a CanvasGroup for hittest on mask.
        protected override void OnFillVBO(List<UIVertex> vbo)
        {
            base.OnFillVBO(vbo);
            vbo.Clear();
        }
    }
}
