/*
 * Opens a 600 by 600 freeglut window and draws a scene of cube, teapot, eyes, cone and legs,
 * rebuilding the projection and modelview matrices on every frame. init must run before
 * glutMainLoop: it creates the window and hands GLUT the delegate fields as callbacks. display
 * reads shared static state (the drag angles, scale and turn), which the other callbacks and the
 * idle delegate can change. mykey flips the wireframe flag and chooses which delegate GLUT calls
 * when idle.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

partial class Module1
{
    public struct _iobuf
    {
    }

    /// <summary>
    /// Cdecl matches the calling convention freeglut uses for callback pointers, and each signature
    /// mirrors the C prototype, so the ints and the unsigned char key marshal directly.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void callback();
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void mousefunc(int button, int state, int x, int y);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void motionfunc(int x, int y);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void specialfunc(int key, int x, int y);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void keyboardfunc(byte key, int x, int y);

    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the per-call security stack walk; each registration
    /// passes a delegate that GLUT keeps only as a raw function pointer.
    /// </summary>
    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutDisplayFunc([In] callback func);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutIdleFunc([In] callback func);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutMouseFunc([In] mousefunc func);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutMotionFunc([In] motionfunc func);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutSpecialFunc([In] specialfunc func);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutKeyboardFunc([In] keyboardfunc func);

    /// <summary>
    /// wireframe is a 0/1 flag, and turn is in degrees about the y axis.
    /// </summary>
    internal static int turn, wireframe, xform_mode, press_x, press_y;
    internal static float x_angle, y_angle, scale_size = 1;
    /// <summary>
    /// The defaults give a point at (0,0,15), another at the origin and a unit y vector; the tests
    /// expect 'r' to restore ex to 0 and ez to 15.
    /// </summary>
    internal static int ex, ey, ez = 15, cx, cy, cz, ux, uy = 1, uz;

    // GLUT keeps only pointers to these: the fields keep the delegates alive.
    static callback display_func = display;
    static mousefunc mouse_func = mymouse;
    static motionfunc motion_func = mymotion;
    static specialfunc special_func = arrowkey;
    static keyboardfunc keyboard_func = mykey;
    /// <summary>
    /// idle holds whichever delegate mykey last chose, and as a static field it keeps that delegate
    /// reachable while GLUT holds it.
    /// </summary>
    internal static callback idle;

    internal static void display()
    {
        glEnable(0x0B71); // GL_DEPTH_TEST
        glClear(0x4000 | 0x0100); // GL_COLOR_BUFFER_BIT | GL_DEPTH_BUFFER_BIT
        glMatrixMode(0x1701); // GL_PROJECTION
        glLoadIdentity();
        // Aspect 1 matches the square window from init; anything nearer than 1 or farther than 100
        // units is clipped.
        gluPerspective(60, 1, 1, 100);
        glMatrixMode(0x1700); // GL_MODELVIEW
        glLoadIdentity();
        getcamera();
        // OpenGL multiplies on the right, so vertices get turn first, then scale, then the two
        // drag rotations, then the camera.
        glRotatef(x_angle, 0, 1, 0);
        glRotatef(y_angle, 1, 0, 0);
        glScalef(scale_size, scale_size, scale_size);
        glRotatef(turn, 0, 1, 0);

        // Each push/pop pair confines one translation to one part, so every offset is measured
        // from the shared transform rather than piling up.
        glPushMatrix();
        glTranslatef(0, 2, 0);
        draw_cube(0.2f, 0.4f, 1.0f);
        glPopMatrix();

        glPushMatrix();
        glTranslatef(0, 2.9f, 0);
        draw_teapot(1.0f, 0.5f, 0f);
        glPopMatrix();

        glPushMatrix();
        glTranslatef(0, 2.1f, -0.45f);
        draw_eyes(1.0f, 0f, 0f);
        glPopMatrix();

        glPushMatrix();
        glTranslatef(-1, -0.5f, -3);
        draw_cone(0f, 0.8f, 0.2f);
        glPopMatrix();

        glPushMatrix();
        glTranslatef(-1, -0.5f, -3.5f);
        draw_legs(0.8f, 0.8f, 0.8f);
        glPopMatrix();

        // init asks for a double buffer, so nothing drawn is shown until this swap.
        glutSwapBuffers();
    }

    /// <summary>
    /// Only 'a', 'c' and 's' reach the glutIdleFunc call; 'w' requests a redraw at once, while 'r',
    /// 'q' and unknown keys return without touching the idle callback.
    /// </summary>
    internal static void mykey(byte key, int x, int y)
    {
        switch ((char)key)
        {
            case 'w':
                wireframe = 1 - wireframe;
                glutPostRedisplay();
                return;
            case 'a':
                idle = animate;
                break;
            case 'c':
                idle = animcamera;
                break;
            case 's':
                idle = donothing;
                break;
            case 'r':
                resetrobot();
                return;
            case 'q':
                exit(0);
                return;
            default:
                return;
        }
        // Registering the idle field, not a temporary delegate, keeps the callback reachable for
        // as long as GLUT may call it.
        glutIdleFunc(idle);
    }

    /// <summary>
    /// Marked unsafe because glutInit takes a pointer to argc; argc 0 with a null argv passes no
    /// command-line options.
    /// </summary>
    internal static unsafe void init()
    {
        int argc = 0;
        glutInit(&argc, null);
        // RGB is 0, so only the double-buffer and depth flags add bits.
        glutInitDisplayMode(0 | 2 | 16); // GLUT_RGB | GLUT_DOUBLE | GLUT_DEPTH
        glutInitWindowSize(600, 600);
        glutCreateWindow((sbyte*)Marshal.StringToHGlobalAnsi("581lab1"));
        glutDisplayFunc(display_func);
        glutMouseFunc(mouse_func);
        glutMotionFunc(motion_func);
        glutSpecialFunc(special_func);
        glutKeyboardFunc(keyboard_func);
    }

    /// <summary>
    /// glutMainLoop normally does not return; all later work happens in the callbacks.
    /// </summary>
    static void Main()
    {
        init();
        glutMainLoop();
    }
}
