/*
 * Static helpers for a Unity game: XML round-tripping through XmlSerializer, small vector, angle
 * and color math, alpha setters, array copies, and coroutines that fade, move, flicker or pan over
 * frames. Each coroutine does nothing until a MonoBehaviour starts it or someone steps it by hand
 * with MoveNext, as FlickerSet does. Each loop step advances by Time.deltaTime and yields once per
 * frame. Camera routines act on the camSnapper of Camera.main through its truePos or
 * SetGlobalTruepos. The statics teamColors and SUPPRESS_FLICKERS are shared by every caller.
 */
using System;
using System.IO;
using System.Reflection.Emit;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class tools
{
    /// <summary>
    /// When true, FlickerText(TextMesh), FlickerObject, FlickerButton and FlickerSet end at once.
    /// FlickerSprite and FlickerText(Text) never read it.
    /// </summary>
    public static bool SUPPRESS_FLICKERS = true;

    /// <summary>
    /// Stays null until the first GetTeamColor call, which fills it once from the "teamColors"
    /// resource.
    /// </summary>
    static Color[] teamColors;
    //
    //MISC tools for stuff
    //
    public static AudioMixerGroup SFXMixerGroup()
    {
        // The prefab is only loaded to read its AudioSource output group; nothing is instantiated.
        GameObject g = Resources.Load<GameObject>("OneShotAudio");
        return g.GetComponent<AudioSource>().outputAudioMixerGroup;
    }

    public static void OpenInFileExplorer(string path) {
        // Every call takes the macOS "open" path; ShowExplorer is not reached from here.
        OpenInMac(path);
    }


    public static void ShowExplorer(string path)
    {
        bool openInsted = false;
        // The slash conversion runs before Directory.Exists, so the check sees the same path that
        // explorer gets.
        path = path.Replace(@"/", @"\");   // explorer doesn't like front slashes
        if (Directory.Exists(path))
        {
            openInsted = true;
        }


        try
        {
            // A directory opens with /root, a file is shown selected with /select. For example,
            // file C:\a\b.txt launches explorer.exe with "/select,C:\a\b.txt".
            Process.Start("explorer.exe", (openInsted? "/root," : "/select,") + path);
        }
        catch (Win32Exception e)
        {
            // A Win32Exception, such as explorer.exe not being found, is swallowed; the only
            // effect is on the caught exception object.
            e.HelpLink = ""; // do nothing or something
        }
    }

    public static void OpenInMac(string path)
    {
        bool openInsted = false;
        path = path.Replace("\\", "/"); // mac likes front slashes
        if (Directory.Exists(path))
        {
            openInsted = true;
        }

        // Quoting keeps a path with spaces as one argument; an end that is already quoted is not
        // doubled.
        if (!path.StartsWith("\""))
        {
            path = "\"" + path;
        }
        if (!path.EndsWith("\""))
        {
            path = path + "\"";
        }
        // A directory becomes open "dir", which opens it; a file becomes open -R "file", which
        // reveals it in Finder.
        string arguments = (openInsted ? "" : "-R ") + path;

        try
        {
            Process.Start("open", arguments);
        }
        catch (Win32Exception e)
        {
            // tried to open win explorer in mac
            // just silently skip error
            e.HelpLink = "";
        }
    }

    public static Color GetTeamColor(int i, bool commandable = true, bool potentialAlly = false)
    {
        // teamColors is lazily cached on first use.
        if (teamColors == null)
        {
            teamColors = (Resources.Load("teamColors") as GameObject).GetComponent<teamColorsHolder>().teamColors;
        }
        // The ally case is checked first and wins over commandable, but never for team 0. With
        // i=1, commandable false and potentialAlly false, the result is index 2. An i past the
        // array's end throws IndexOutOfRangeException.
        if (i != 0 && potentialAlly)
        {
            return teamColors[3];
        }
        if (commandable)
        {
            return teamColors[i];
        }
        else
        {
            return teamColors[2];
        }
    }

    public static GameObject CreateFromResources(string pathname)
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(pathname));
    }

    public bool anyKeyDown()
    {
        // This is an instance member, unlike the rest of the class. The debug flag makes it report
        // a press even when no key was hit.
        return Input.anyKeyDown || debugSpeedPlayer.HITTINGBUTTONS;
    }

    public static IEnumerator PlaySoundDelay(string pathName, float seconds, float volumeScale = 1)
    {
        yield return new WaitForSeconds(seconds);
        soundPlayer.PlayFromResources(pathName, volumeScale);
    }

    /// <summary>
    /// Each axis is eased on its own; Mathf.SmoothStep clamps mag to 0..1.
    /// </summary>
    public static Vector3 SmoothStepVector(Vector3 a, Vector3 b, float mag)
    {
        return new Vector3(Mathf.SmoothStep(a.x, b.x, mag), Mathf.SmoothStep(a.y, b.y, mag), Mathf.SmoothStep(a.z, b.z, mag));
    }

    // rotates sprite without rotating hitbox
    // (is expected position in relation to Character)
    public static void OrientSprite(SpriteRenderer sr, float angleDegrees)
    {
        // The rotation is reset first so the angle is absolute rather than added to the previous
        // one.
        sr.transform.rotation = Quaternion.identity;
        sr.transform.RotateAround(sr.transform.position, new Vector3(0, 0, 1), angleDegrees);
    }

    
    public static flamChar FlamCharToflamChar(flamChar fc) {
        return fc;
    }

    public static void FindStringInArray(string[,] arr, string toFind, out int ox, out int oy)
    {
        int x = -1;
        int y = -1;
        ox = -1;
        oy = -1;
        // The outer loop walks the second dimension and the inner loop the first. The scan doesn't
        // stop at a hit, so the last match in that order wins. The comparison ignores case, null
        // cells are skipped, and both outputs stay -1 when nothing matches.
        for (int i = 0; i < arr.GetLength(1); i++)
        {
            for (int j = 0; j < arr.GetLength(0); j++)
            {
                if (arr[j, i] != null && arr[j, i].ToLower().Equals(toFind.ToLower()))
                {
                    ox = j; oy = i;
                }
            }
        }
    }

    public static Vector3 RoundVector(Vector2 v, float z = 0)
    {
        // Mathf.Round sends .5 to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
        return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), z);
    }

    public static Vector3 DoVector(Vector2 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    public static Vector3 FloorVector(Vector2 v, float z)
    {
        return new Vector3(Mathf.Floor(v.x), Mathf.Floor(v.y), z);
    }

    public static void Erase(GameObject g)
    {
        g.SetActive(false);
    }

    public static bool BetweenVectors(Vector2 target, Vector2 min, Vector2 max)
    {
        // The test is strict, so a point lying on an edge counts as outside.
        return (target.x > min.x && target.y > min.y && target.x < max.x && target.y < max.y);
    }

    public static Color ColorPow(Color c, float pow)
    {
        // Alpha is left untouched; r=0.5 with pow=2 gives 0.25.
        return new Color(Mathf.Pow(c.r, pow), Mathf.Pow(c.g, pow), Mathf.Pow(c.b, pow), c.a);
    }

    public static Vector2 InvertVector(Vector2 v)
    {
        Vector2 n = v;
        n.x = v.y;
        n.y = v.x;
        return (n);
    }

    public static float TrueAngle(Vector2 v)
    {
        // The zero vector returns 0 so that the division by magnitude below is never by zero.
        if (v == Vector2.zero)
        {
            return 0;
        }
        // Acos only covers 0..π; mirroring when y<0 gives a counter-clockwise angle from +x in [0,
        // 2π). For example, (0,-1) gives acos(0)=π/2, which becomes 3π/2.
        float angle = Mathf.Acos(v.x / v.magnitude);
        if (v.y < 0)
        {
            angle = Mathf.PI * 2 - angle;
        }
        return angle;
    }

    public static float TrueAngleDegrees(Vector2 v)
    {
        float a = TrueAngle(v);
        return Mathf.Abs(a * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Steps by delta and snaps to b once it is closer than delta. For example, a=0.9, b=1 and
    /// delta=0.25 give 1.
    /// </summary>
    public static float MoveFloatTowards(float a, float b, float delta)
    {
        if (a < b)
        {
            if (b - a < delta)
            {
                return b;
            }
            return a + delta;
        }
        else
        {
            if (a - b < delta)
            {
                return b;
            }
            return a - delta;
        }
    }

    public static Color MoveColorTowards(Color a, Color b, float delta)
    {
        return new Color(tools.MoveFloatTowards(a.r, b.r, delta), tools.MoveFloatTowards(a.g, b.g, delta), tools.MoveFloatTowards(a.b, b.b, delta), tools.MoveFloatTowards(a.a, b.a, delta));
    }

    public static float ColorDistance(Color a, Color b)
    {
        // Sums the absolute differences of all four channels, so the result ranges 0..4 for
        // channels in 0..1.
        return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) + Mathf.Abs(a.a - b.a);
    }


    public static int TrueAngleInt(Vector2 v, int range = 8)
    {
        float a = tools.TrueAngle(v);
        // This maps the angle to one of range sectors. With range 8, the vector (0,-1) at 3π/2
        // gives 6. Angles just under 2π round to 8, which the next line wraps to 0.
        int i = Mathf.RoundToInt(a * range / (Mathf.PI * 2));
        if (i == range) { i = 0; }
        return i;
    }

    public static int AngleToInt(float a, int range)
    {
        // The angle is not normalised first: -π/2 with range 8 gives -2, and angles above 2π give
        // values past range.
        int i = Mathf.RoundToInt(a * range / (Mathf.PI * 2));
        if (i == range) { i = 0; }
        return i;
    }

    public static Vector2 AngleToVector(float angle)
    {
        return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
    }

    /// <summary>
    /// A new XmlSerializer is built on each call. With a StringWriter the XML declaration reports
    /// utf-16. StringToAnything reverses this, and banList relies on the pair.
    /// </summary>
    public static string AnythingToString(System.Type type, System.Object thing)
    {
        StringWriter write;
        XmlSerializer xsSubmit = new XmlSerializer(type);
        StringBuilder sb = new StringBuilder();
        write = new StringWriter(sb);
        xsSubmit.Serialize(write, thing);
        write.Close();
        string send = sb.ToString();
        return send;
    }

    public static object StringToAnything(System.Type type, string c)
    {
        string s = c;
        StringReader stringReader = new StringReader(s);
        XmlReader xmlReader = XmlReader.Create(stringReader);
        XmlSerializer serializer = new XmlSerializer(type);
        // Malformed input makes Deserialize throw InvalidOperationException; the caller must cast
        // the result.
        object anything = (System.Object)serializer.Deserialize(xmlReader);
        return anything;
    }

    public static float GetAngleRadians(Vector2 a, Vector2 b)
    {
        // The result lies in 0..π. A zero vector normalises to zero, so the dot is 0 and the
        // result is π/2.
        return Mathf.Acos(Vector2.Dot(a.normalized, b.normalized));
    }

    // used to decide if id should commit or attend
    public static bool AngleOverNinety(Vector2 a, Vector2 b)
    {
        // The dot is negative only when the directions are more than 90° apart; exactly 90° gives
        // false.
        return (Vector2.Dot(a.normalized, b.normalized) < 0);
    }

    public static IEnumerator FadeOutAudio(AudioSource aud, float speed)
    {
        if (aud == null) { yield break; }
        float vol = aud.volume;
        // The loop exits once the volume reaches 0 or below. It doesn't stop the source.
        while (vol > 0)
        {
            vol -= Time.deltaTime * speed;
            aud.volume = vol;
            yield return true;
        }
        yield break;
    }

    public static IEnumerator FadeInAudio(AudioSource aud, float maxV, float speed)
    {
        if (aud == null) { yield break; }
        float vol = aud.volume;
        // If the volume already equals or exceeds maxV, the loop is skipped and the volume is set
        // to maxV, which can lower it.
        while (vol < maxV)
        {
            vol += Time.deltaTime * speed;
            aud.volume = vol;
            yield return true;
        }
        vol = maxV;
        aud.volume = vol;
        yield break;
    }

    public static Sprite GetSprite(string path, int num = -1)
    {
        if (num < 0)
        {
            return Resources.Load<Sprite>(path);
        }
        else
        {
            // Without num it loads one sprite; with num it loads every sprite at the path, for
            // example the slices of a sheet, and indexes them. An index out of range throws.
            return Resources.LoadAll<Sprite>(path)[num];
        }
    }



    public static int IntMoveTo(int from, int to, float delta)
    {
        if (from < to)
        {
            // delta is rounded before the step, so from=3, to=10 and delta=2.6 give 6, while a
            // delta of 0.4 rounds to 0 and nothing moves.
            from += Mathf.RoundToInt(delta);
            if (from > to)
            {
                from = to;
            }
        }
        else if (from > to)
        {
            from -= Mathf.RoundToInt(delta);
            if (from < to)
            {
                from = to;
            }
        }
        return from;
    }


    public static float FloatMoveTo(float from, float to, float delta)
    {
        // Unlike MoveFloatTowards, equal values go through neither branch and come back unchanged.
        if (from < to)
        {
            from += delta;
            if (from > to)
            {
                from = to;
            }
        }
        else if (from > to)
        {
            from -= delta;
            if (from < to)
            {
                from = to;
            }
        }
        return from;

    }

    public static string InsertStatIcons(string s)
    {
        // Only these five tags are replaced, each with one symbol character.
        s = s.Replace("%VIT", "¢");
        s = s.Replace("%STR", "£");
        s = s.Replace("%DEF", "€");
        s = s.Replace("%SPD", "¤");
        s = s.Replace("%RNG", "¥");
        return s;
    }



    //used for FADE IN/OUT of sprites
    public static IEnumerator FadeSprite(SpriteRenderer sr, bool toVisible, float alphaPerSecond, float maxAlpha = 1, float minAlpha = 0)
    {
        // The RGB is captured once at the start, so colour changes made during the fade are
        // overwritten.
        Color col = sr.color;
        float val = sr.color.a;
        while (true)
        {
            if (toVisible)
            {
                val += alphaPerSecond * Time.deltaTime;
                // The value is clamped to the bound, and the loop exits on the frame it gets
                // there. If the alpha already meets the bound, it snaps there and ends without
                // yielding.
                if (val >= maxAlpha)
                {
                    val = maxAlpha;
                }
                sr.color = new Color(col.r, col.g, col.b, val);
                if (val >= maxAlpha)
                {
                    break;
                }
            }
            else
            {
                val -= alphaPerSecond * Time.deltaTime;
                if (val <= minAlpha)
                {
                    val = minAlpha;
                }
                sr.color = new Color(col.r, col.g, col.b, val);
                if (val <= minAlpha)
                {
                    break;
                }
            }
            yield return true;
        }
        yield break;
    }


    public static void SetAlpha(SpriteRenderer sr, float a)
    {
        if (sr == null) { return; }
        Color col = sr.color;
        // All four SetAlpha overloads clamp to 0..1, keep RGB and ignore a null target.
        if (a < 0) { a = 0; }
        if (a > 1) { a = 1; }
        sr.color = new Color(col.r, col.g, col.b, a);
    }

    public static void SetAlpha(Image sr, float a)
    {
        if (sr == null) { return; }
        Color col = sr.color;
        if (a < 0) { a = 0; }
        if (a > 1) { a = 1; }
        sr.color = new Color(col.r, col.g, col.b, a);
    }

    public static void SetAlpha(TextMesh tm, float a)
    {
        if (tm == null) { return; }
        Color col = tm.color;
        if (a < 0) { a = 0; }
        if (a > 1) { a = 1; }
        tm.color = new Color(col.r, col.g, col.b, a);
    }

    public static void SetAlpha(Text tm, float a)
    {
        if (tm == null) { return; }
        Color col = tm.color;
        if (a < 0) { a = 0; }
        if (a > 1) { a = 1; }
        tm.color = new Color(col.r, col.g, col.b, a);
    }

    public static void MoveAlphaTo(SpriteRenderer sr, float a, float delta)
    {
        // This makes one unscaled step of delta per call; the caller repeats it each frame.
        SetAlpha(sr, FloatMoveTo(sr.color.a, a, delta));
    }

    public static void MoveAlphaTo(TextMesh sr, float a, float delta)
    {
        SetAlpha(sr, FloatMoveTo(sr.color.a, a, delta));
    }

    //maxSpeed is arrived at towards the mid-point
    //a speedReturn returns speed per frame out of the function
    public class speedReturn
    {
        public float speed;
    }
    public static IEnumerator SmoothMove(GameObject g, Vector3 start, Vector3 end, float maxSpeed, float minSpeed = 5, bool snap = false, speedReturn sr = null)
    {
        g.transform.position = start;
        Vector3 truePos = start;
        while ((truePos - end).magnitude > 1)
        {
            // d is the distance to the nearer endpoint. Speed rises linearly from minSpeed at
            // either end to maxSpeed at the midpoint. For start (0,0), end (100,0), min 5 and max
            // 50, at x=25 the speed is 5+45*(25/50)=27.5. If start and end are within 1 unit, the
            // loop never runs.
            float minDistance = (truePos - start).magnitude;
            if (minDistance > (truePos - end).magnitude)
            {
                minDistance = (truePos - end).magnitude;
            }
            float speed = minSpeed + (maxSpeed - minSpeed) * (minDistance / ((start - end).magnitude / 2));
            if (sr != null)
            {
                sr.speed = speed;
            }
            truePos = Vector3.MoveTowards(truePos, end, speed * Time.deltaTime);


            g.transform.position = truePos;
            if (snap)
            {
                // Only the displayed position is rounded; truePos keeps its fractional progress so
                // that sub-unit steps still add up.
                g.transform.position = RoundVector(truePos, truePos.z);
            }

            yield return true;
        }
        g.transform.position = end;
        if (snap)
        {
            g.transform.position = RoundVector(end, end.z);
        }
        if (sr != null)
        {
            sr.speed = 0;
        }
        yield break;
    }

    public static IEnumerator MoveTo(GameObject g, Vector3 dest, float speed)
    {
        while (g.transform.position != dest)
        {
            // MoveTowards lands exactly on dest, so the loop ends; with speed 0 it never finishes.
            g.transform.position = Vector3.MoveTowards(g.transform.position, dest, speed * Time.deltaTime);
            yield return true;
        }
        yield break;
    }


    /// <summary>
    /// This finishes only when the buttons are pressed in order with no other key between them.
    /// Each frame with any key down uses up one step of the sequence.
    /// </summary>
    public static IEnumerator ButtonComboRtn(string[] inputs)
    {
        while (true)
        {
            yield return 1;
            for (int i = 0; i < inputs.Length; i++)
            {
                bool pressedOther = false;
                while (true)
                {
                    yield return 1;
                    if (Input.anyKeyDown)
                    {
                        if (Input.GetButtonDown(inputs[i]))
                        {
                            pressedOther = false;
                        }
                        else
                        {
                            pressedOther = true;
                        }
                        break;
                    }
                }
                if (pressedOther)
                {
                    // A wrong key breaks back to the outer loop, so the sequence starts again from
                    // inputs[0]. With an empty inputs array, the coroutine never ends.
                    break;
                }
                else
                {
                    if (i == inputs.Length - 1)
                    {
                        yield break;
                    }
                }
            }
        }
    }

    public static IEnumerator MainCamMoveTo(Vector3 dest, float speed, bool smooth = false)
    {
        float sp = speed;
        float timeToBuildUp = 1;
        // buildUpDist is the distance covered in one second at full speed, so speed 100 gives 100
        // units.
        float buildUpDist = speed * timeToBuildUp;
        float vt = 0;
        camSnapper main = Camera.main.GetComponent<camSnapper>();
        Vector2 start = main.truePos;
        while (Vector2.Distance(main.truePos, dest) > 1.5f)
        {
            sp = speed;
            if (smooth)
            {
                // The ramp-up is tested first, so a trip shorter than buildUpDist never slows down
                // near dest. At 25 of 100 units from the start, sqrt(0.25)=0.5 and the speed is
                // 50.
                if (Vector2.Distance(main.truePos, start) < buildUpDist)
                {
                    float temp = Vector2.Distance(main.truePos, start) / buildUpDist;
                    temp = Mathf.Sqrt(temp);
                    // vt grows by 1 per second and acts as a floor. On the first frame, temp and
                    // vt are both 0 and nothing moves; after that the floor lets the camera leave
                    // the start.
                    if (temp < vt)
                    {
                        temp = vt;
                    }
                    sp = (temp) * speed;
                }
                else if (Vector2.Distance(main.truePos, dest) < buildUpDist)
                {
                    float temp = Vector2.Distance(main.truePos, dest) / buildUpDist;
                    temp = Mathf.Sqrt(temp);
                    sp = (temp) * speed;
                }
                else
                {
                    sp = speed;
                }
            }

            main.truePos = Vector2.MoveTowards(main.truePos, dest, sp * Time.deltaTime);
            vt += Time.deltaTime / timeToBuildUp;
            yield return true;
        }
        yield break;
    }

    public static Vector3 SmoothVector3Move(Vector3 i, Vector3 start, Vector3 end, float maxSpeed, float minSpeed = 5)
    {
        // Runs one frame of the SmoothMove speed profile; the caller stores the returned point and
        // passes it back each frame.
        float minDistance = (i - start).magnitude;
        if (minDistance > (i - end).magnitude)
        {
            minDistance = (i - end).magnitude;
        }
        float speed = minSpeed + (maxSpeed - minSpeed) * (minDistance / ((start - end).magnitude / 2));

        i = Vector3.MoveTowards(i, end, speed * Time.deltaTime);

        return i;
    }

    public static IEnumerator SmoothMainCamMove(Vector2 start, Vector2 end, float maxSpeed, float minSpeed = 5, bool snap = false, speedReturn sr = null, bool forced = false)
    {
        // forcePan is cleared only on the normal finish, so an exit because of panning leaves it
        // set.
        if (forced)
        {
            camScript.forcePan = true;
        }
        camSnapper main = Camera.main.GetComponent<camSnapper>();
        if (main.panning)
        {
            yield break;
        }
        // The loop tests the transform's distance, ending within 3 units, while the speed is based
        // on truePos. Each panning check ends the routine without the final snap.
        while (((Vector2)(main.transform.position) - end).magnitude > 3)
        {
            if (main.panning)
            {
                yield break;
            }
            float minDistance = (main.truePos - start).magnitude;
            if (minDistance > (main.truePos - end).magnitude)
            {
                minDistance = (main.truePos - end).magnitude;
            }
            float speed = minSpeed + (maxSpeed - minSpeed) * (minDistance / ((start - end).magnitude / 2));
            if (sr != null)
            {
                sr.speed = speed;
            }
            main.SetGlobalTruepos(Vector2.MoveTowards(main.transform.position, end, speed * Time.deltaTime));
            yield return true;
        }
        if (main.panning)
        {
            yield break;
        }
        main.SetGlobalTruepos(end);
        if (sr != null)
        {
            sr.speed = 0;
        }

        if (camScript.forcePan)
        {
            camScript.forcePan = false;
        }
        yield break;
    }

    public static IEnumerator SmoothCamMove2(Vector2 end, float mag)
    {
        camSnapper cs = Camera.main.GetComponent<camSnapper>();
        while ((cs.truePos - end).magnitude > 1.2f)
        {
            // Each step is proportional to the remaining distance, so the camera covers a fixed
            // share per second and slows as it nears end. For example, 100 units, mag 2 and dt
            // 0.02 give a step of 4. It stops within 1.2 units and doesn't snap.
            cs.truePos = Vector2.MoveTowards(cs.truePos, end, (end - cs.truePos).magnitude * Time.deltaTime * mag);
            yield return true;
        }
        yield break;
    }

    public static IEnumerator FlickerText(TextMesh tm, bool retainAlpha = false)
    {
        if (SUPPRESS_FLICKERS) {
            yield break;
        }

        // Each 0.1 s cycle shows the target until timer falls below 0.05 and hides it after. Every
        // reset decrements times. After the third reset, the next visible frame ends the routine,
        // giving about three blinks.
        float timer = 0.1f;
        int times = 3;
        float a = 1;
        if (retainAlpha)
        {
            // The routine restores the starting alpha rather than 1.
            a = tm.color.a;
        }
        while (true)
        {
            timer -= Time.deltaTime;
            if (timer < 0.05f)
            {
                SetAlpha(tm, 0);
            }
            else
            {
                SetAlpha(tm, a);
                if (times == 0)
                {
                    break;
                }
            }
            if (timer < 0)
            {
                timer = 0.1f;
                times -= 1;
            }
            yield return true;
        }
        yield break;
    }

    public static IEnumerator FlickerText(Text tm)
    {
        float timer = 0.1f;
        int times = 3;
        // This version toggles the Renderer's enabled flag instead of alpha, and it ends at once
        // if there is no Renderer.
        Renderer r = tm.GetComponent<Renderer>();
        while (true)
        {
            timer -= Time.deltaTime;
            if (r == null)
            {
                break;
            }
            if (timer < 0.05f)
            {
                r.enabled = false;
            }
            else
            {
                r.enabled = true;
                if (times == 0)
                {
                    break;
                }
            }
            if (timer < 0)
            {
                timer = 0.1f;
                times -= 1;
            }
            yield return true;
        }
        yield break;
    }

    public static IEnumerator FlickerSprite(SpriteRenderer sr, bool retainAlpha = false)
    {
        // Uses the same cycle and count as the TextMesh version.
        float timer = 0.1f;
        int times = 3;
        float a= 1;
        if (retainAlpha) {
            a = sr.color.a;
        }
        while (true)
        {
            timer -= Time.deltaTime;
            if (timer < 0.05f)
            {
                SetAlpha(sr, 0);
            }
            else
            {
                SetAlpha(sr, a);
                if (times == 0)
                {
                    break;
                }
            }
            if (timer < 0)
            {
                timer = 0.1f;
                times -= 1;
            }
            yield return true;
        }
        yield break;
    }

    public static IEnumerator FlickerSprite(Image im, bool retainAlpha = false)
    {
        float timer = 0.1f;
        int times = 3;
        float a = 1;
        if (retainAlpha)
        {
            a = im.color.a;
        }
        while (true)
        {
            timer -= Time.deltaTime;
            if (timer < 0.05f)
            {
                SetAlpha(im, 0);
            }
            else
            {
                SetAlpha(im, a);
                if (times == 0)
                {
                    break;
                }
            }
            if (timer < 0)
            {
                timer = 0.1f;
                times -= 1;
            }
            yield return true;
        }
        yield break;
    }
    public static IEnumerator FlickerObject(GameObject g, bool retainActive = false)
    {
        if (SUPPRESS_FLICKERS)
        {
            yield break;
        }

        bool active = true;
        float timer = 0.1f;
        int times = 3;
        float a = 1;
        if (retainActive)
        {
            // The routine restores the starting active state instead of forcing the object on.
            active = g.activeSelf;
        }
        while (true)
        {
            timer -= Time.deltaTime;
            if (timer < 0.05f)
            {
                g.SetActive(false);
            }
            else
            {
                g.SetActive(active);
                if (times == 0)
                {
                    break;
                }
            }
            if (timer < 0)
            {
                timer = 0.1f;
                times -= 1;
            }
            yield return true;
        }
        yield break;
    }

    public static IEnumerator FlickerButton(menuButton mb)
    {
        if (SUPPRESS_FLICKERS)
        {
            yield break;
        }

        // The flag covers only the time FlickerSet runs on the coroutine host fgm.inst; after
        // that, ResetState runs. Under suppression none of this happens.
        mb.flickering = true;
        yield return fgm.inst.StartCoroutine(FlickerSet(mb.gameObject));
        mb.ResetState();
        mb.flickering = false;
    }

    public static IEnumerator FlickerSet(GameObject mb)
    {
        if (SUPPRESS_FLICKERS)
        {
            yield break;
        }

        // GetComponentsInChildren also includes the root object itself.
        SpriteRenderer[] srr = mb.gameObject.GetComponentsInChildren<SpriteRenderer>();
        TextMesh[] tmm = mb.gameObject.GetComponentsInChildren<TextMesh>();
        Text[] ttt = mb.gameObject.GetComponentsInChildren<Text>();
        Image[] imm = mb.gameObject.GetComponentsInChildren<Image>();
        List<IEnumerator> flickers = new List<IEnumerator>();
        foreach (SpriteRenderer s in srr)
        {
            flickers.Add(FlickerSprite(s));
        }
        foreach (TextMesh t in tmm)
        {
            flickers.Add(FlickerText(t));
        }
        foreach (Image s in imm)
        {
            flickers.Add(FlickerSprite(s));
        }
        foreach (Text t in ttt)
        {
            flickers.Add(FlickerText(t));
        }
        // Every iterator is stepped once per frame by hand, so all children blink in lockstep. The
        // set finishes when no iterator reports more work.
        bool running = true;
        while (running)
        {
            running = false;
            foreach (IEnumerator fl in flickers)
            {
                if (fl.MoveNext())
                {
                    running = true;
                }
            }
            yield return 1;
        }
    }


    public static bool IsInArray<T> (T[] arr, T check) where T : class {
        for (int i = 0; i < arr.Length; i++) {
            // For a class-constrained T, == compares references, so an equal string held in
            // another instance does not match.
            if (arr[i] == check) {
                return true;
            }
        }
        return false;
    }

    public static T[] AddToArray<T>(T[] arr, T nou) where T : class
    {
        // Always returns a new array one longer than arr; arr itself is unchanged, so callers must
        // keep the result.
        T[] n = new T[arr.Length + 1];
        for (int i = 0; i < arr.Length; i++)
        {
            n[i] = arr[i];
        }
        n[arr.Length] = nou;
        return n;
    }
    
    public static T[] RemoveFromArray<T>(T[] arr, int index) where T : class
    {
        T[] n = new T[arr.Length - 1];
        // j is the next free slot and goes up only for kept elements. For [a,b,c] with index 1:
        // i=0 puts a in n[0], i=1 is skipped, and i=2 puts c in n[1]. An empty array throws
        // OverflowException.
        int j = -1;
        for (int i = 0; i < arr.Length; i++)
        {
            if (i != index) {
                j++;
            }
            if (j < 0 || i == index) {
                continue;
            }
            n[j] = arr[i];
        }
        return n;
    }

    public static T[] SubtractFromArray<T> (T[] arr, T toSub) where T : class {
        // When toSub is absent, the same instance comes back rather than a copy. Matching is by
        // reference.
        if (!IsInArray(arr, toSub)) {
            return arr;
        }
        T[] n = new T[arr.Length - 1];
        int j = 0;
        for (int i = 0; i < arr.Length; i++) {
            if (arr[i] != toSub) {
                n[j] = arr[i];
                j++;
            }
        }
        return n;
    }


}
