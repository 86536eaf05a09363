// Stand-in for the phone's touchscreen. MonoGame on the desktop feeds no mouse events into
// TouchPanel, so each frame this compares the left mouse button with the frame before and
// hands Pressed, Moved or Released with the pointer's position to MonoGame's internal
// TouchPanel.AddEvent; MonoGame then makes the Tap gestures from them.
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace WildTrain
{
    public class MouseTouchScreen : GameComponent
    {
        static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic,
            null, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        bool wasPressed;

        public MouseTouchScreen(Game game) : base(game) { }

        public static void Touch(TouchLocationState state, Vector2 position)
        {
            addEvent.Invoke(null, new object[] { 1, state, position, false });
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.LeftButton == ButtonState.Pressed;
            Vector2 position = new Vector2(mouse.X, mouse.Y);
            if (pressed)
                Touch(wasPressed ? TouchLocationState.Moved : TouchLocationState.Pressed, position);
            else if (wasPressed)
                Touch(TouchLocationState.Released, position);
            wasPressed = pressed;
        }
    }
}
