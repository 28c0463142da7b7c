using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The typed commands of the start: each is what a player does to the device, and time moves only on `wait`.
public static class Commands
{
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "touch":
                Input.touchCount = 1;
                TouchPanel.Press(true);
                Engine.Step();
                break;
            case "release":
                Input.touchCount = 0;
                TouchPanel.Press(false);
                Engine.Step();
                break;
            case "click":
                Click(arg);
                Engine.Step();
                break;
            case "drag":
                Drag(arg);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Engine.Step();
                break;
            case "pause":
                Engine.SendToAll("OnApplicationFocus", false);
                Engine.SendToAll("OnApplicationPause", true);
                Engine.Step();
                break;
            case "resume":
                Engine.SendToAll("OnApplicationPause", false);
                Engine.SendToAll("OnApplicationFocus", true);
                Engine.Step();
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "quit":
                return false;
            default:
                Console.Error.WriteLine("Unknown command: " + words[0] + " (wait N, touch, release, click PATH, drag PATH DX, key NAME, pause, resume, screen, quit)");
                break;
        }
        return !Engine.QuitRequested;
    }

    // Finds an active object by its path from a scene root, e.g. "GameCanvas/TopPanel/PauseButton".
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        foreach (Transform rootTransform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (rootTransform.parent != null || rootTransform.name != parts[0])
                continue;
            Transform t = rootTransform;
            for (int i = 1; i < parts.Length && t != null; i++)
                t = ActiveChild(t, parts[i]);
            if (t != null)
                return t.gameObject;
        }
        return null;
    }

    static Transform ActiveChild(Transform t, string name)
    {
        foreach (Transform c in t)
            if (c.name == name && c.gameObject.activeSelf)
                return c;
        return null;
    }

    static void Click(string path)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            Console.Error.WriteLine("No active object at " + path);
            return;
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            if (button.enabled && button.interactable)
                button.onClick.Invoke();
            return;
        }
        Collider collider = go.GetComponent<Collider>();
        if (collider == null || !collider.enabled)
        {
            Console.Error.WriteLine(path + " has no button or enabled collider");
            return;
        }
        go.SendMessage("OnMouseEnter");
        go.SendMessage("OnMouseDown");
        go.SendMessage("OnMouseUp");
    }

    // A finger presses the collider at the path, slides dx pixels over five frames and rests before lifting.
    static void Drag(string arg)
    {
        int space = arg.LastIndexOf(' ');
        GameObject go = Find(arg.Substring(0, space));
        float dx = float.Parse(arg.Substring(space + 1), CultureInfo.InvariantCulture);
        go.SendMessage("OnMouseDown");
        for (int i = 0; i < 10; i++)
        {
            if (i < 5)
                Input.mousePosition += new Vector3(dx / 5, 0, 0);
            Engine.Step();
        }
        go.SendMessage("OnMouseUp");
        Engine.Step();
    }

    // What a player would see: the texts of the active UI objects and the buttons that can be pressed, by path, and in
    // a run the obstacles on the road ahead with the distance from the hero to their near end.
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string text = t.GetComponent<TextMeshProUGUI>() != null ? t.GetComponent<TextMeshProUGUI>().text : t.GetComponent<Text>() != null ? t.GetComponent<Text>().text : null;
            if (!string.IsNullOrEmpty(text))
                sb.Append(Path(t)).Append(": ").Append(text.Replace("\n", " ")).Append('\n');
            Button button = t.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
                sb.Append(Path(t)).Append(" [button]\n");
        }
        if (GameObject.Find("SceneController") == null || GameController.Instance.getCurrentGameState() != gameState.gameStarted)
            return sb.ToString();
        float z = GameController.Instance.vandDammeNode.transform.position.z;
        foreach (RoadObstacle o in UnityEngine.Object.FindObjectsOfType<RoadObstacle>().Where(o => o.getTailMark().Transform.position.z > z).OrderBy(o => o.getHeadMark().Transform.position.z))
            sb.Append(Path(o.transform)).Append(": ").Append((o.getHeadMark().Transform.position.z - z).ToString("0.0", CultureInfo.InvariantCulture)).Append(" ahead\n");
        return sb.ToString();
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
