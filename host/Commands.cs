/*
 * Turns one typed line into words and dispatches on the first word to helpers that set simulated
 * input, press an NGUI control or print the game's state. Touch, Drag and Key set Input and then
 * advance the engine one frame with Engine.Step, and Frames steps as many frames as asked; tilt,
 * click and slide change state without stepping. Run returns false only for "quit". Too few words
 * or a malformed number print "Bad command" and keep the loop going. Look reads GameState's
 * private field by reflection and passes the current module's details to Modules.LookTraps.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The player's typed commands. An input command (touch, key) runs one frame so that the game sees it.
public static class Commands
{
    public static bool Run(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty words
        // that runs of spaces would leave: "  drag left 5   -3" gives drag, left, 5, -3.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing but keeps the loop running.
        if (w.Length == 0)
            return true;
        try
        {
            switch (w[0])
            {
                case "quit":
                    return false;
                case "frames":
                    // With no count one frame is stepped; "frames 10" steps ten.
                    Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
                    break;
                case "touch":
                    // Any word but "left" means the right finger, and any word but "down" lifts
                    // the finger.
                    Touch(w[1] == "left", w[2] == "down");
                    break;
                case "drag":
                    Drag(w[1] == "left", Float(w[2]), Float(w[3]));
                    break;
                case "key":
                    Key(w[1], w[2] == "down");
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(Float(w[1]), Float(w[2]), Float(w[3]));
                    break;
                case "click":
                    // The remaining words are joined again with single spaces, so "click Play
                    // Button" looks for "Play Button".
                    Click(string.Join(" ", w, 1, w.Length - 1));
                    break;
                case "slide":
                    // The last word is the value and the words between are the name: "slide Music
                    // Volume 0.5" sets "Music Volume" to 0.5.
                    Slide(string.Join(" ", w, 1, w.Length - 2), Float(w[w.Length - 1]));
                    break;
                case "look":
                    Look();
                    break;
                case "friend":
                    // The whole word array goes on, "friend" included.
                    Remote.Run(w);
                    break;
                default:
                    Console.WriteLine("Unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // Only missing words and unparsable numbers are caught here; any other exception still
            // propagates.
            Console.WriteLine("Bad command: " + line);
        }
        return true;
    }

    /// <summary>
    /// A count of zero or less steps nothing.
    /// </summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Step();
    }

    private static float Float(string s)
    {
        // The invariant culture makes "0.5" parse the same whatever the machine's locale is.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // The left half of the screen is finger 0, the right half finger 1.
    public static void Touch(bool left, bool down)
    {
        // The touch lands at mid-height, a quarter of the width in from its side: on an 800×600
        // screen, left is (200, 300) and right is (600, 300).
        Vector2 at = new Vector2(Screen.width * (left ? 0.25f : 0.75f), Screen.height * 0.5f);
        Input.SetTouch(left ? 0 : 1, at, down ? TouchPhase.Began : TouchPhase.Ended);
        Engine.Step();
    }

    // The finger down on that half of the screen moves by dx, dy pixels.
    public static void Drag(bool left, float dx, float dy)
    {
        int finger = left ? 0 : 1;
        // The move is relative to where that finger is now: a finger at (200, 300) dragged by 10
        // -5 moves to (210, 295).
        Touch touch = Array.Find(Input.touches, t => t.fingerId == finger);
        Input.SetTouch(finger, touch.position + new Vector2(dx, dy), TouchPhase.Moved);
        Engine.Step();
    }

    public static void Key(string name, bool down)
    {
        KeyCode key;
        // Key names are matched to KeyCode case-insensitively, so "space" works. Any other name is
        // set as an axis, 1 while down and 0 when up, as in "key Horizontal down".
        if (Enum.TryParse(name, true, out key))
            Input.SetKey(key, down);
        else
            Input.SetAxis(name, down ? 1f : 0f);
        Engine.Step();
    }

    // A tap on an NGUI button: NGUI's camera sends OnClick to the object tapped.
    public static bool Click(string name)
    {
        // GameObject.Find sees only active objects, which is why the message below says "active".
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.WriteLine("No active object named " + name);
            return false;
        }
        // DontRequireReceiver avoids an error when nothing handles OnClick; the call still reports
        // success.
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    // A finger dragging the named NGUI slider's thumb to a value between 0 and 1.
    public static void Slide(string name, float value)
    {
        GameObject go = GameObject.Find(name);
        UISlider slider = go == null ? null : go.GetComponent<UISlider>();
        if (slider == null)
            Console.WriteLine("No active slider named " + name);
        else
            slider.value = value;
    }

    public static void Look()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + "  frame: " + Time.frameCount + "  time: " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
        // The private "state" field is read only while the game is not stopped, from the first
        // GameState that is found.
        if (GameState.isStopped)
            Console.WriteLine("game: Stopped");
        else
            Console.WriteLine("game: " + typeof(GameState).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectOfType<GameState>()));
        PlayerDot player = PlayerDot.instance;
        if (player != null)
        {
            // The player's current state is its one enabled component that implements
            // IPlayerState, and its type name is printed, or "none" if there is no such component.
            MonoBehaviour state = Array.Find(player.GetComponents<MonoBehaviour>(), s => s is IPlayerState && s.enabled);
            Vector3 p = player.transform.position;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player: ({0:F2}, {1:F2}, {2:F2})  state: {3}{4}  onGround: {5}", p.x, p.y, p.z, state == null ? "none" : state.GetType().Name, PlayerDot.IsInmune ? " (rolling)" : "", player.onGround));
        }
        PlayerScore score = UnityEngine.Object.FindObjectOfType<PlayerScore>();
        // The score is truncated for display, so 12.9 prints as 12.
        if (score != null)
            Console.WriteLine("score: " + (int)PlayerScore.Score + "  coins: " + score.prize);
        Modules.LookTraps();
        // Labels with an alpha of zero count as hidden and are skipped.
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
            if (label.alpha > 0f)
                Console.WriteLine("label " + label.name + ": " + label.text);
    }
}
