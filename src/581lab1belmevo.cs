/*
 * Declares native entry points into OpenGL, GLU, freeglut, the C runtime and kernel32, and
 * implements the input, animation and drawing routines of a small scene of GLUT primitives. The
 * drawing helpers read the shared wireframe flag to pick a solid or wire shape, and several of
 * them leave translations and scales on the current matrix for whatever is drawn next. The mouse
 * handler records a press point and a mode, which the motion handler turns into rotation angles or
 * a scale factor. Arrow keys move the camera's look-at target, and the animation routines step the
 * turn value and the eye position. Most state changes end with glutPostRedisplay so GLUT schedules
 * a new frame.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

partial class Module1
{
    /// <summary>
    /// Each import binds directly to an exported native function, and SuppressUnmanagedCodeSecurity
    /// skips the runtime's permission stack walk on every call, which matters for calls made many
    /// times per frame.
    /// </summary>
    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glLoadIdentity();

    /// <summary>
    /// The C runtime functions are imported with Cdecl because that runtime exports them with the C
    /// calling convention, unlike the default used by the other imports.
    /// </summary>
    [DllImport("MSVCR80D.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "sin"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern double sin([In] double x);

    [DllImport("MSVCR80D.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "exit"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void exit([In] int status);

    /// <summary>
    /// The pixel data is passed as a raw pointer, so the buffer must stay valid and hold width ×
    /// height pixels of the given format and type for the length of the call.
    /// </summary>
    [DllImport("glu32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern int gluBuild2DMipmaps([In] uint target, [In] int internalFormat, [In] int width, [In] int height, [In] uint format, [In] uint type, [In] void* data);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glColor3f([In] float red, [In] float green, [In] float blue);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutPostRedisplay();

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutInitWindowSize([In] int width, [In] int height);

    /// <summary>
    /// The textures pointer must point to room for at least n unsigned ints, since OpenGL writes
    /// one texture name into each slot.
    /// </summary>
    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern void glGenTextures([In] int n, [In, Out] uint* textures);

    [DllImport("freeglut.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutMainLoop();

    [DllImport("MSVCR80D.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "fclose"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern int fclose([In] _iobuf* stream);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutDestroyWindow([In] int win);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glEnable([In] uint cap);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern void glLightfv([In] uint light, [In] uint pname, [In] float* @params);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutSolidSphere([In] double radius, [In] int slices, [In] int stacks);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern int glutCreateSubWindow([In] int win, [In] int x, [In] int y, [In] int width, [In] int height);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glTranslatef([In] float x, [In] float y, [In] float z);

    /// <summary>
    /// Both pointers are in/out because GLUT may remove the command-line options it consumes,
    /// lowering *argcp and shifting the argv entries.
    /// </summary>
    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern void glutInit([In, Out] int* argcp, [In, Out] sbyte** argv);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glMatrixMode([In] uint mode);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glTexEnvf([In] uint target, [In] uint pname, [In] float param);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glVertex3f([In] float x, [In] float y, [In] float z);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glScalef([In] float x, [In] float y, [In] float z);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glBlendFunc([In] uint sfactor, [In] uint dfactor);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glRotatef([In] float angle, [In] float x, [In] float y, [In] float z);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glPushMatrix();

    /// <summary>
    /// Returns the number of complete items read, which can be fewer than nmemb at end of file or
    /// on a read error.
    /// </summary>
    [DllImport("MSVCR80D.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "fread"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern uint fread([In] void* ptr, [In] uint size, [In] uint nmemb, [In] _iobuf* stream);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutInitDisplayMode([In] uint mode);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glPopMatrix();

    /// <summary>
    /// Both strings are passed as pointers to null-terminated byte strings, and the result is a
    /// null pointer when the file cannot be opened.
    /// </summary>
    [DllImport("MSVCR80D.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "fopen"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern _iobuf* fopen([In, Out] sbyte* filename, [In, Out] sbyte* mode);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutWireTeapot([In] double size);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glColor4f([In] float red, [In] float green, [In] float blue, [In] float alpha);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glShadeModel([In] uint mode);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glBegin([In] uint mode);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutSwapBuffers();

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutWireCube([In] double size);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glDisable([In] uint cap);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutSolidCone([In] double @base, [In] double height, [In] int slices, [In] int stacks);

    [DllImport("glu32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void gluLookAt([In] double eyeX, [In] double eyeY, [In] double eyeZ, [In] double centerX, [In] double centerY, [In] double centerZ, [In] double upX, [In] double upY, [In] double upZ);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glBindTexture([In] uint target, [In] uint texture);

    [DllImport("glu32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void gluPerspective([In] double fovy, [In] double aspect, [In] double zNear, [In] double zFar);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutWireCone([In] double @base, [In] double height, [In] int slices, [In] int stacks);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glEnd();

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutWireSphere([In] double radius, [In] int slices, [In] int stacks);

    /// <summary>
    /// Returns a null pointer when the allocation fails, and memory from it has to be released with
    /// the free import from the same runtime.
    /// </summary>
    [DllImport("MSVCR80D.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* malloc([In] uint size);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glTexCoord2f([In] float s, [In] float t);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutSolidTeapot([In] double size);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern int glutCreateWindow([In, Out] sbyte* title);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glTexParameterf([In] uint target, [In] uint pname, [In] float param);

    [DllImport("MSVCR80D.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "free"), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern void free([In] void* ptr);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glClearColor([In] float red, [In] float green, [In] float blue, [In] float alpha);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glClear([In] uint mask);

    [DllImport("freeglut.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void glutSolidCube([In] double size);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern void glMaterialfv([In] uint face, [In] uint pname, [In] float* @params);

    [DllImport("opengl32.dll", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public unsafe static extern void glDeleteTextures([In] int n, [In] uint* textures);

    /// <summary>
    /// Blocks the calling thread, which for a GLUT program is the thread running the event loop, so
    /// no input or redraw is handled until it returns.
    /// </summary>
    [DllImport("KERNEL32.DLL", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    public static extern void Sleep([In] uint dwMilliseconds);

    internal static void animate()
    {
        // Each call advances turn by 10 with no wrap, so after 36 calls it reads 360 instead of
        // returning to 0.
        turn = turn + 10;
        glutPostRedisplay();
    }

    internal static void animcamera()
    {
        // The eye moves diagonally in x and z while ey stays fixed; from the reset position (0,
        // 15) five calls give an eye at x = 5, z = 20.
        ex = ex + 1;
        ez = ez + 1;
        glutPostRedisplay();
    }

    internal static void donothing()
    {
        return;
    }

    internal static void resetrobot()
    {
        // Only the eye's x and z and the turn value are restored; ey, the look-at target and the
        // up vector keep whatever the arrow keys or other code left in them.
        ex = 0;
        ez = 15;
        turn = 0;
        glutPostRedisplay();
    }

    internal static void draw_cube(float r, float g, float b)
    {
        // A wireframe value of 0 draws a solid unit cube and 1 a wire one; any other value draws
        // nothing and does not change the colour.
        if (wireframe == 0)
        {
            glColor3f(r, g, b);
            glutSolidCube(1.0);
        }
        else if (wireframe == 1)
        {
            glColor3f(r, g, b);
            glutWireCube(1.0);
        }
    }

    internal static void draw_teapot(float r, float g, float b)
    {
        if (wireframe == 0)
        {
            // Same selection on wireframe as the cube helper, drawing a teapot of size 0.5 at the
            // current matrix origin.
            glColor3f(r, g, b);
            glutSolidTeapot(0.5);
        }
        else if (wireframe == 1)
        {
            glColor3f(r, g, b);
            glutWireTeapot(0.5);
        }
    }

    internal static void draw_cone(float r, float g, float b)
    {
        if (wireframe == 0)
        {
            // The translation by (1, 1, 2) is not undone, so it stays on the current matrix and
            // shifts everything drawn after this call unless the caller pops the matrix.
            glTranslatef(1.0f, 1.0f, 2.0f);
            glColor3f(r, g, b);
            // With 4 slices and 4 stacks the cone has a four-sided base of radius 1 and a height
            // of 2.
            glutSolidCone(1.0, 2.0, 4, 4);
            // Resetting the colour to black means any later primitive drawn without its own colour
            // call comes out black.
            glColor3f(0, 0, 0);
            // When this runs inside the display callback, it queues another redisplay, so the
            // window keeps redrawing continuously.
            glutPostRedisplay();
        }
        else if (wireframe == 1)
        {
            glTranslatef(1.0f, 1.0f, 2.0f);
            glColor3f(r, g, b);
            glutWireCone(1.0, 2.0, 4, 4);
            glColor3f(0, 0, 0);
            glutPostRedisplay();
        }
    }

    internal static void draw_legs(float r, float g, float b)
    {
        if (wireframe == 0)
        {
            // The two translations combine to a net shift of (0, 0, 2) before the scale is
            // applied.
            glTranslatef(1.0f, 1.0f, 2.0f);
            glTranslatef(-1.0f, -1.0f, 0f);
            // After this scale the unit cube becomes a box 0.5 wide, 2 tall and 0.5 deep.
            glScalef(0.5f, 2.0f, 0.5f);
            glColor3f(r, g, b);
            glutSolidCube(1.0);
            // The translation is applied in scaled units, so 4 along x moves the second leg 4 ×
            // 0.5 = 2 world units from the first.
            glTranslatef(4.0f, 0f, 0f);
            glutSolidCube(1.0);
            glutPostRedisplay();
        }
        else if (wireframe == 1)
        {
            glTranslatef(1.0f, 1.0f, 2.0f);
            glTranslatef(-1.0f, -1.0f, 0f);
            glScalef(0.5f, 2.0f, 0.5f);
            glColor3f(r, g, b);
            glutWireCube(1.0);
            glTranslatef(4.0f, 0f, 0f);
            glutWireCube(1.0);
            glutPostRedisplay();
        }
    }

    internal static void draw_eyes(float r, float g, float b)
    {
        if (wireframe == 0)
        {
            // Moves the first eye to x = -0.5 and z = 1 in the caller's coordinates before
            // shrinking everything tenfold.
            glTranslatef(-0.5f, 0f, 1.0f);
            glScalef(0.1f, 0.1f, 0.1f);
            glColor3f(r, g, b);
            glutSolidCube(1.0);
            // In the 0.1-scaled space a shift of 10 is 1 unit, so the second eye lands at x =
            // +0.5, mirroring the first about the centre.
            glTranslatef(10f, 0f, 0f);
            glutSolidCube(1.0);
        }
        else if (wireframe == 1)
        {
            glTranslatef(-0.5f, 0f, 1.0f);
            glScalef(0.1f, 0.1f, 0.1f);
            glColor3f(r, g, b);
            glutWireCube(1.0);
            glTranslatef(10f, 0f, 0f);
            glutWireCube(1.0);
        }
    }

    internal static void getcamera()
    {
        // gluLookAt multiplies the current matrix rather than replacing it, so it gives the
        // intended view only after the matrix has been reset, and two calls without a reset stack
        // two view transforms.
        gluLookAt(ex, ey, ez, cx, cy, cz, ux, uy, uz);
    }

    internal static void mymouse(int button, int state, int x, int y)
    {
        // In GLUT a state of 0 is a press and 1 a release; on a press the pointer position is
        // stored so the first drag delta is measured from where the button went down.
        if (state == 0)
        {
            press_x = x;
            press_y = y;
            if (button == 0)
            {

                // The left button (0) selects rotation mode; the right button (2) selects scaling,
                // and any other button leaves the mode as it was.
                xform_mode = 1;
            }
            else if (button == 2)
            {
                xform_mode = 2;

            }
        }
        else if (state == 1)
        {
            // Releasing any button ends the drag mode, so later motion events change neither the
            // angles nor the scale.
            xform_mode = 0;
        }
    }

    internal static void mymotion(int x, int y)
    {
        if (xform_mode == 1)
        {
            // Five pixels of horizontal drag add one unit to x_angle, so a 50-pixel drag to the
            // right adds 10.
            x_angle = (float)(x_angle + (x - press_x) / 5.0);
            // A single correction keeps the angle in the range -180 to 180, for example 178 + 10 =
            // 188 wraps to -172.
            if (x_angle > 180)
            {
                x_angle = x_angle - 360;
            }
            else if (x_angle < -180)
            {
                x_angle = x_angle + 360;
            }
            // Storing the new position makes each motion event apply only the movement since the
            // previous event rather than since the press.
            press_x = x;

            // Vertical drag drives y_angle with the same five-pixels-per-unit rate and the same
            // wrap.
            y_angle = (float)(y_angle + (y - press_y) / 5.0);
            if (y_angle > 180)
            {
                y_angle = y_angle - 360;
            }
            else if (y_angle < -180)
            {
                y_angle = y_angle + 360;
            }
            press_y = y;
        }
        else if (xform_mode == 2)
        {
            float old_size = scale_size;
            // The size is multiplied by 1 + dy/60, so dragging down 30 pixels gives ×1.5 and up 30
            // pixels gives ×0.5.
            scale_size = (float)(scale_size * (1.0 + (y - press_y) / 60.0));
            // A single jump of more than 60 pixels upward makes the factor negative, and the
            // previous size is then kept instead.
            if (scale_size < 0)
            {
                scale_size = old_size;
            }
            press_y = y;
        }
        // A redraw is requested on every motion event, including drags with no active mode.
        glutPostRedisplay();
    }

    internal static void arrowkey(int key, int x, int y)
    {

        // GLUT passes the left, up, right and down arrows as special keys 100 to 103, so
        // subtracting 100 maps them to cases 0 to 3; any other special key matches no case and
        // changes nothing.
        switch (key - 100)
        {
            case 0:
                // Only the look-at target moves while the eye stays put, so the left and right
                // arrows swing the view direction along x rather than moving the camera.
                cx = cx - 1;
                glutPostRedisplay();
                break;
            case 1:
                // The up and down arrows raise and lower the target's y by one unit per press,
                // tilting the view up or down.
                cy = cy + 1;
                glutPostRedisplay();
                break;
            case 2:
                cx = cx + 1;
                glutPostRedisplay();
                break;
            case 3:
                cy = cy - 1;
                glutPostRedisplay();
                break;

        };
    }
}
