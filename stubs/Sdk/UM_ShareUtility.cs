// Stand-in for Ultimate Mobile's share utility (UM_ShareUtility), only the members the game's
// scripts call (MenuScreen, CongratsScreen; the share screen). The platform share sheet is not
// rebuilt: nothing is shared; each share is kept in a public static record (a stand-in addition)
// and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UM_ShareUtility
{
    public enum ShareKind
    {
        Media,
        Instagram
    }

    // Stand-in record: one share as it was asked for (Caption is null for Instagram).
    public class Share
    {
        public ShareKind Kind { get; private set; }
        public string Caption { get; private set; }
        public string Message { get; private set; }
        public Texture2D Texture { get; private set; }

        public Share(ShareKind kind, string caption, string message, Texture2D texture)
        {
            Kind = kind;
            Caption = caption;
            Message = message;
            Texture = texture;
        }

        public override string ToString()
        {
            return string.Format("{0}: caption \"{1}\", message \"{2}\", {3}", Kind, Caption, Message, (object)Texture == null ? "no image" : "with image");
        }
    }

    public static readonly List<Share> Shares = new List<Share>();

    public static void ShareMedia(string caption, string message)
    {
        Add(new Share(ShareKind.Media, caption, message, null));
    }

    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Add(new Share(ShareKind.Media, caption, message, texture));
    }

    public static void InstagramShare(string message, Texture2D texture)
    {
        Add(new Share(ShareKind.Instagram, null, message, texture));
    }

    // Stand-in hook: empties the record.
    public static void Clear()
    {
        Shares.Clear();
    }

    private static void Add(Share share)
    {
        Shares.Add(share);
        Console.WriteLine("[Share stand-in] " + share);
    }
}
