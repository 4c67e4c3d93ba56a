using UnityEngine.UI;

namespace Commons.Unity.UI
{
    public static class GraphicExtensions
    {
        /// <summary>
        /// Sets the graphic's alpha at once, keeping its colour.
        /// </summary>
        public static void SetOpacity(this Graphic graphic, float alpha)
        {
            var color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }
}
