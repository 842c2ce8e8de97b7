// Engine stand-in (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events, UnityEngine.Sprites):
// the UI components, their events and the event system. Written for this project from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
}

namespace UnityEngine.EventSystems
{
}

namespace UnityEngine.Sprites
{
}
