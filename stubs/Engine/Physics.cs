// Engine stand-in (UnityEngine): camera projection, colliders as world boxes, raycasts, rigidbodies,
// trigger and collision messages, OnMouseDown from taps; Animator, Animation, AudioSource state; meshes,
// renderers and materials; the immediate-mode GUI. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
}
