// The example host: starts the game at level 0 and plays the user's part from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads one command a line: press NAME, slide NAME VALUE, mic HZ, wait N, show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Makes float.Parse on the commands and the ToString("0.00") output use '.' whatever the
        // system locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Launch(Levels.All);
        string line;
        // Stops when a script quits or when standard input ends.
        while (!Engine.isQuit && (line = Console.ReadLine()) != null)
        {
            // Blank words are dropped. An empty line gives no words, so word[0] throws
            // IndexOutOfRangeException and the usage text is printed.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Find returns only active objects, so a hidden control is reported as not on screen.
            GameObject Obj = word.Length > 1 ? GameObject.Find(word[1]) : null;
            try
            {
                // A "press" or "slide" without a name makes word[1] throw here, which also ends in
                // the usage text.
                if (Obj == null && (word[0] == "press" || word[0] == "slide")) Console.WriteLine("not on screen: " + word[1]);
                else if (word[0] == "press")
                {
                    // The true/false pair acts as one tap.
                    Obj.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    Obj.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                }
                else if (word[0] == "slide") Obj.transform.FindChild("VerticalSliderB_slider").GetComponent<UISlider>().value = float.Parse(word[2]);
                else if (word[0] == "mic") Engine.MicrophoneInput = Levels.Wave(float.Parse(word[1]), 0.5f, 60 * 44100, 1);
                else if (word[0] == "wait") Engine.Frames(int.Parse(word[1]));
                else if (word[0] == "show") Show();
                else throw new FormatException();
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("commands: press NAME, slide NAME VALUE, mic HZ, wait N, show");
            }
        }
        // Input can end without a quit, so the prefs are written here as well.
        PlayerPrefs.Save();
    }

    static void Show()
    {
        Console.WriteLine("time " + Time.time.ToString("0.00") + ", level " + Application.loadedLevel);
        // Only active objects are listed, in the order they were created.
        foreach (GameObject Obj in Engine.Objects.Where(O => O.activeInHierarchy))
        {
            string text = "  " + Obj.name;
            UIWidget W = Obj.GetComponent<UIWidget>();
            if (W != null) text += " alpha " + W.alpha.ToString("0.00");
            if (W is UITexture) text += " texture " + ((UITexture)W).mainTexture.name;
            if (W is UILabel) text += " text " + ((UILabel)W).text;
            // The progress bar's fill is its foreground's right-anchor relative value, from 0 to
            // 1.
            if (Obj.name.StartsWith("ProgressBar_FG")) text += " fill " + W.rightAnchor.relative.ToString("0.00");
            UISlider S = Obj.GetComponent<UISlider>();
            if (S != null) text += " value " + S.value.ToString("0.00");
            AudioSource A = Obj.audio;
            // time is the playing position in seconds, moved each frame by Step × pitch.
            if (A != null) text += (A.isPlaying ? " playing" : " stopped") + " time " + A.time.ToString("0.00") + " volume " + A.volume.ToString("0.00") + " pitch " + A.pitch.ToString("0.00");
            Console.WriteLine(text);
        }
    }
}
