using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public partial class Game
    {
        /// <summary>
        /// A finger on the screen centre: it presses, moves (x, y) pixels away and holds there for
        /// the given seconds, then lifts. The touch area of the match (its full-screen event
        /// trigger) gets the press, the drag every frame and the release. Nothing is pressed while
        /// the event system is off or no touch area is on screen.
        /// </summary>
        partial void Drag(float x, float y, float seconds)
        {
            if (EventSystem.current != null && !EventSystem.current.enabled)
            {
                Debug.Log("drag refused: input is disabled");
                return;
            }
            var trigger = InScreenOrder<EventTrigger>().LastOrDefault(t => t.enabled);
            if (trigger == null)
            {
                Debug.Log("drag refused: nothing to drag on");
                return;
            }

            var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            var held = start + new Vector2(x, y);
            Input.SetPointer(start, true);
            trigger.OnPointerDown(Pointer(start));
            trigger.OnBeginDrag(Pointer(start));

            int frames = Math.Max(1, (int)Math.Round(seconds / EngineLoop.FrameTime));
            for (int i = 0; i < frames && trigger != null; i++)
            {
                Input.SetPointer(held, true);
                trigger.OnDrag(Pointer(held));
                EngineLoop.Step();
            }

            if (trigger != null)
            {
                trigger.OnEndDrag(Pointer(held));
                trigger.OnPointerUp(Pointer(held));
            }
            Input.SetPointer(held, false);
        }

        static PointerEventData Pointer(Vector2 position)
        {
            return new PointerEventData(EventSystem.current) { position = position };
        }
    }
}
