/*
 * xUnit tests call Module1's callbacks directly, without a GLUT event loop, and check the shared
 * static fields or count rendered pixels. The static constructor runs init once, so a window and
 * GL context exist before any test draws. Every test shares the same static fields and xUnit picks
 * the order, so most tests read the current values first and assert relative changes.
 */
using System.Runtime.InteropServices;
using Xunit;

// One class: the GL context that init() makes belongs to the thread that runs these tests.
public class Module1Tests
{
    static Module1Tests()
    {
        Module1.init();
    }

    /// <summary>
    /// Imported from the system GL library, so it reads from the context that init made current on
    /// this thread.
    /// </summary>
    [DllImport("GL")]
    static extern void glReadPixels(int x, int y, int width, int height, uint format, uint type, byte[] pixels);

    // Draws a frame through the display callback and counts the pixels that are not black.
    static int lit_pixels()
    {
        Module1.display();
        // 600 × 600 × 3 = 1,080,000 bytes; each row is 1800 bytes, a multiple of the default
        // 4-byte pack alignment, so rows carry no padding.
        var rgb = new byte[600 * 600 * 3];
        glReadPixels(0, 0, 600, 600, 0x1907, 0x1401, rgb); // GL_RGB, GL_UNSIGNED_BYTE
        int lit = 0;
        for (int i = 0; i < rgb.Length; i += 3)
        {
            // A pixel counts as lit if any channel is nonzero, so background cleared to the
            // default black adds nothing.
            if (rgb[i] + rgb[i + 1] + rgb[i + 2] > 0)
            {
                lit++;
            }
        }
        return lit;
    }

    [Fact]
    public void Start_draws_the_robot()
    {
        Assert.True(lit_pixels() > 1000);
    }

    [Fact]
    public void W_switches_wireframe_and_back()
    {
        int solid = lit_pixels();
        Module1.mykey((byte)'w', 0, 0);
        Assert.Equal(1, Module1.wireframe);
        // Outlines cover far fewer pixels than filled surfaces, and toggling back must give
        // exactly the solid count again.
        Assert.True(lit_pixels() < solid / 2);
        Module1.mykey((byte)'w', 0, 0);
        Assert.Equal(solid, lit_pixels());
    }

    [Fact]
    public void A_turns_the_robot()
    {
        int turn = Module1.turn;
        Module1.mykey((byte)'a', 0, 0);
        // Calling idle directly stands in for GLUT's idle call; one step is expected to add 10
        // degrees to turn.
        Module1.idle();
        Assert.Equal(turn + 10, Module1.turn);
    }

    [Fact]
    public void C_moves_the_camera()
    {
        int ex = Module1.ex, ez = Module1.ez;
        Module1.mykey((byte)'c', 0, 0);
        // One camera step is expected to add 1 to both ex and ez.
        Module1.idle();
        Assert.Equal(ex + 1, Module1.ex);
        Assert.Equal(ez + 1, Module1.ez);
    }

    [Fact]
    public void S_stops_both_animations()
    {
        Module1.mykey((byte)'a', 0, 0);
        Module1.mykey((byte)'s', 0, 0);
        // Values are read after 's', so any change made by the stop delegate would show.
        int turn = Module1.turn, ex = Module1.ex, ez = Module1.ez;
        Module1.idle();
        Assert.Equal(turn, Module1.turn);
        Assert.Equal(ex, Module1.ex);
        Assert.Equal(ez, Module1.ez);
    }

    [Fact]
    public void R_resets_after_both_animations()
    {
        Module1.mykey((byte)'a', 0, 0);
        Module1.idle();
        Module1.mykey((byte)'c', 0, 0);
        Module1.idle();
        Module1.mykey((byte)'r', 0, 0);
        Assert.Equal(0, Module1.turn);
        Assert.Equal(0, Module1.ex);
        Assert.Equal(15, Module1.ez);
    }

    [Fact]
    public void Left_drag_rotates_until_release()
    {
        Module1.x_angle = 0;
        Module1.y_angle = 0;
        // Left press at (100,100), then a drag to (150,80) gives dx 50 and dy -20, expected to
        // yield 10 and -4, one fifth of the movement; after release at state 1, motion must change
        // nothing.
        Module1.mymouse(0, 0, 100, 100);
        Module1.mymotion(150, 80);
        Assert.Equal(10f, Module1.x_angle);
        Assert.Equal(-4f, Module1.y_angle);
        Module1.mymouse(0, 1, 150, 80);
        Module1.mymotion(300, 300);
        Assert.Equal(10f, Module1.x_angle);
        Assert.Equal(-4f, Module1.y_angle);
    }

    [Fact]
    public void Angles_wrap_past_180()
    {
        // 170 + 100/5 = 190 is expected to wrap to -170, and -170 - 100/5 = -190 to wrap to 170.
        Module1.x_angle = 170;
        Module1.y_angle = -170;
        Module1.mymouse(0, 0, 100, 100);
        Module1.mymotion(200, 0);
        Module1.mymouse(0, 1, 200, 0);
        Assert.Equal(-170f, Module1.x_angle);
        Assert.Equal(170f, Module1.y_angle);
    }

    [Fact]
    public void Right_drag_down_enlarges_and_negative_size_is_refused()
    {
        float size = Module1.scale_size;
        // Right press, then 60 pixels down is expected to double the size; moving back up past the
        // start would make it negative, so it must stay doubled to 4 decimal places.
        Module1.mymouse(2, 0, 100, 100);
        Module1.mymotion(100, 160);
        Assert.Equal(size * 2, Module1.scale_size, 4);
        Module1.mymotion(100, 40);
        Module1.mymouse(2, 1, 100, 40);
        Assert.Equal(size * 2, Module1.scale_size, 4);
    }

    [Fact]
    public void Arrow_keys_move_the_look_at_point()
    {
        int cx = Module1.cx, cy = Module1.cy;
        // GLUT special codes 100 to 103 are left, up, right and down; each moves cx or cy by one,
        // and opposite keys cancel.
        Module1.arrowkey(100, 0, 0); // GLUT_KEY_LEFT
        Assert.Equal(cx - 1, Module1.cx);
        Module1.arrowkey(101, 0, 0); // GLUT_KEY_UP
        Assert.Equal(cy + 1, Module1.cy);
        Module1.arrowkey(102, 0, 0); // GLUT_KEY_RIGHT
        Assert.Equal(cx, Module1.cx);
        Module1.arrowkey(103, 0, 0); // GLUT_KEY_DOWN
        Assert.Equal(cy, Module1.cy);
    }
}
