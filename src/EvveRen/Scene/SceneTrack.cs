/*
 * Groups the clips placed on one actor's row and holds references to that actor and its scene,
 * plus an unsaved hover flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using EvveRen;
using EvveRen.Utils;

namespace EvveRen.Scene
{
    [AdvancedInspector]
    public class SceneTrack : ComponentMonoBehaviour
    {
        public SceneActor actor;
        public Scene parent;

        [NonSerialized]
        public bool hovered;

        public List<SceneClip> clips = new List<SceneClip>();
    }
}
