/*
 * Runs the game as a console program: it builds the start scene, ties Application's quit and
 * external-call events and the managers' events to console output, and then runs one frame at a
 * time until quitting. A background thread only reads typed lines into a queue. The main loop
 * empties that queue after each frame, so each typed command runs on the loop's thread. It then
 * prints only the status lines that differ from the previous frame.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: builds the start scene, answers the page's SendToken with the token
/// JSON given as the first argument (if any), runs frames, prints what the player would see whenever
/// it changes, and turns each typed line into the call that the scene's button makes.
/// </summary>
public class Program {

    static void Main(string[] args)
    {
        bool quit = false;
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        ReceiveLoginToken receiver = StartScene.Build();

        Application.quitting += () => quit = true;
        Application.externalCall += (name, callArgs) =>
        {
            // Only SendToken is answered, and only when a token JSON was given as args[0]; other
            // calls, and SendToken with no argument, are ignored.
            if (name == "SendToken" && args.Length > 0) receiver.LoginWithToken(args[0]);
        };
        Singleton<ServerManager>.Instance.OnRequestStatusHandler += (callType, success) => Console.WriteLine(callType + (success ? " succeeded" : " failed"));
        Singleton<GameManager>.Instance.OnItemPurchased += () => Console.WriteLine("Item purchased");
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
        }) { IsBackground = true }.Start();

        string[] shown = new string[0];
        while (!quit)
        {
            MonoBehaviour.RunFrame();
            string command;
            while (lines.TryDequeue(out command))
            {
                try
                {
                    // RemoveEmptyEntries lets extra spaces through. An empty line gives no words,
                    // so words[0] throws and the catch below prints the error instead of ending
                    // the loop.
                    Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e)
                {
                    Console.WriteLine("Cannot do '" + command + "': " + e.Message);
                }
            }
            string[] status = Status();
            // Except prints each line that was not in the previous frame's status, for example
            // only the Gold line after a purchase changes gold. A value that returns to an older
            // one still prints, since only one frame is kept.
            foreach (string line in status.Except(shown)) Console.WriteLine(line);
            shown = status;
            Thread.Sleep(16);
        }
    }

    static string[] Status()
    {
        UIManager ui = Singleton<UIManager>.Instance;
        GameManager game = Singleton<GameManager>.Instance;
        MonoBehaviour[] canvases = { ui.loginCanvas, ui.serverConnectCanvas, ui.homePageCanvas, ui.serverErrorCanvas };
        // The first active canvas in this order is reported; the error canvas is reported on its
        // own line.
        MonoBehaviour canvas = canvases.FirstOrDefault(c => c.gameObject.activeSelf);
        return new[] {
            "Canvas: " + (canvas == null ? "none" : canvas.GetType().Name),
            "Server message: " + GameSocket.authenticationErrorMessage,
            "Waiting panel: " + (ui.waitingPanel.activeSelf ? "shown" : "hidden"),
            "Error: " + (ui.errorCanvas.gameObject.activeSelf ? ui.errorCanvas.errorText.text : "none"),
            "Gold: " + game.Gold + " Cash: " + game.Cash,
            "Items: " + string.Join(", ", game.Items.Select(i => i.ItemIndex + " " + i.Name + " (" + i.Cost + (i.IsPurchased ? ", owned)" : ")")))
        };
    }

    static void Run(string[] words)
    {
        GameManager game = Singleton<GameManager>.Instance;
        switch (words[0])
        {
            // A missing argument, such as 'login' alone, throws IndexOutOfRangeException, which
            // Main catches and prints.
            case "login": Singleton<ServerManager>.Instance.Login(words[1], words[2]); break;
            case "buy": game.PurchaseItem(Item(words[1]), 1); break;
            case "spend": game.SpendItems(Item(words[1]), int.Parse(words[2])); break;
            case "play": game.EnterLevel(); break;
            case "collect": game.Collect(game.Coin_Pickup); break;
            case "finish": game.LevelFinished(); break;
            case "fail": game.GameFailed(); break;
            case "exit": game.Exit(); break;
            default: Console.WriteLine("Commands: login USER PASS, buy ITEMINDEX, spend ITEMINDEX N, play, collect, finish, fail, exit"); break;
        }
    }

    static ItemModel Item(string itemIndex)
    {
        // A non-numeric index throws FormatException, and an unknown index throws
        // InvalidOperationException from First; Main prints either.
        return Singleton<GameManager>.Instance.Items.First(x => x.ItemIndex == int.Parse(itemIndex));
    }
}
