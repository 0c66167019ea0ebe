// Controller stand-in: plugs SDL virtual game controllers into the game's own process, since these
// machines have no Xbox 360 controller. Load it with DOTNET_STARTUP_HOOKS=<full path of this dll>;
// once the game has started SDL's joystick subsystem it connects pad 1, then reads standard input,
// one command a line:
//   <pad> <button>          press, and let go about 100 ms later
//   <pad> <button> down|up  hold or release
//   <pad> connect|disconnect
// Pads are 1 to 4; buttons go by XNA's names (A, B, X, Y, Back, Start, LeftShoulder, RightShoulder,
// LeftTrigger, RightTrigger, DPadUp, DPadDown, DPadLeft, DPadRight).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using ControllerStandIn;

public static class StartupHook
{
    public static void Initialize()
    {
        var thread = new Thread(() =>
        {
            while (!VirtualPads.IsJoystickStarted())
                Thread.Sleep(50);
            VirtualPads.Connect(1);
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                try
                {
                    VirtualPads.Run(line);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("controller stand-in: " + e.Message);
                }
            }
        }) { IsBackground = true };
        thread.Start();
    }
}

namespace ControllerStandIn
{
    public static class VirtualPads
    {
        private const string SDL = "libSDL2-2.0.so.0";
        private const uint SDL_INIT_JOYSTICK = 0x200;
        private const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;
        private const int TriggerRest = -32768;

        [DllImport(SDL)] private static extern uint SDL_WasInit(uint flags);
        [DllImport(SDL)] private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] private static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(SDL)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] private static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(SDL)] private static extern int SDL_JoystickInstanceID(IntPtr joystick);
        [DllImport(SDL)] private static extern int SDL_NumJoysticks();
        [DllImport(SDL)] private static extern int SDL_JoystickGetDeviceInstanceID(int deviceIndex);
        [DllImport(SDL)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// SDL's game controller button numbers; the triggers are axes 4 and 5.
        /// </summary>
        private static readonly Dictionary<string, int> Buttons = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "A", 0 }, { "B", 1 }, { "X", 2 }, { "Y", 3 }, { "Back", 4 }, { "Start", 6 },
            { "LeftShoulder", 9 }, { "RightShoulder", 10 },
            { "DPadUp", 11 }, { "DPadDown", 12 }, { "DPadLeft", 13 }, { "DPadRight", 14 },
        };
        private static readonly Dictionary<string, int> Triggers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "LeftTrigger", 4 }, { "RightTrigger", 5 },
        };

        private static readonly IntPtr[] pads = new IntPtr[4];

        public static bool IsJoystickStarted()
        {
            return SDL_WasInit(SDL_INIT_JOYSTICK) != 0;
        }

        public static void Connect(int pad)
        {
            if (pads[pad - 1] != IntPtr.Zero)
                return;
            int index = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_GAMECONTROLLER, 6, 15, 0);
            if (index < 0)
                throw new InvalidOperationException("SDL could not attach a virtual controller");
            IntPtr joystick = SDL_JoystickOpen(index);
            SDL_JoystickSetVirtualAxis(joystick, Triggers["LeftTrigger"], TriggerRest);
            SDL_JoystickSetVirtualAxis(joystick, Triggers["RightTrigger"], TriggerRest);
            pads[pad - 1] = joystick;
        }

        public static void Disconnect(int pad)
        {
            IntPtr joystick = pads[pad - 1];
            if (joystick == IntPtr.Zero)
                return;
            int id = SDL_JoystickInstanceID(joystick);
            SDL_JoystickClose(joystick);
            pads[pad - 1] = IntPtr.Zero;
            for (int i = 0; i < SDL_NumJoysticks(); i++)
            {
                if (SDL_JoystickGetDeviceInstanceID(i) == id)
                    SDL_JoystickDetachVirtual(i);
            }
        }

        public static void Set(int pad, string button, bool down)
        {
            IntPtr joystick = pads[pad - 1];
            if (joystick == IntPtr.Zero)
                throw new InvalidOperationException("pad " + pad + " is not connected");
            if (Triggers.TryGetValue(button, out int axis))
                SDL_JoystickSetVirtualAxis(joystick, axis, down ? short.MaxValue : (short)TriggerRest);
            else if (Buttons.TryGetValue(button, out int number))
                SDL_JoystickSetVirtualButton(joystick, number, down ? (byte)1 : (byte)0);
            else
                throw new ArgumentException("no button named " + button);
        }

        public static void Press(int pad, string button)
        {
            Set(pad, button, true);
            Thread.Sleep(100);
            Set(pad, button, false);
        }

        public static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            int pad = int.Parse(words[0]);
            if (pad < 1 || pad > 4)
                throw new ArgumentException("pads are 1 to 4");
            if (words.Length == 2 && words[1] == "connect")
                Connect(pad);
            else if (words.Length == 2 && words[1] == "disconnect")
                Disconnect(pad);
            else if (words.Length == 2)
                Press(pad, words[1]);
            else if (words.Length == 3 && (words[2] == "down" || words[2] == "up"))
                Set(pad, words[1], words[2] == "down");
            else
                throw new ArgumentException("not a command: " + line);
        }
    }
}
