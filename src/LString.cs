/*
 * Holds public static string keys whose values equal their field names, grouped by screen. The
 * groups cover the title screen, goal and chest prompts, mode labels, gameplay labels, the resume
 * screen, combo lines and activation labels. The fields are neither const nor readonly, so any
 * code can reassign them at runtime.
 */
using UnityEngine;

public class LString
{
    //....................    TITLE SCREEN   ......................
    public static string INSTRUCTIONS = "INSTRUCTIONS";
    public static string PLAY = "PLAY";
    public static string HIGHSCORE = "HIGHSCORE";
    /// <summary>
    /// CHALL keeps its short form in both the name and the value.
    /// </summary>
    public static string CHALL = "CHALL";
    //....................    END   ......................

    public static string POPTENTHOUSAND = "POPTENTHOUSAND";
    public static string GETTHOUSAND = "GETTHOUSAND";
    public static string POPTEN = "POPTEN";
    public static string CHEST = "CHEST";
    public static string CHESTREACHED = "CHESTREACHED";
    public static string CHOOSEONE = "CHOOSEONE";


    public static string ENDLESS = "ENDLESS";
    public static string DOUBLESCORE = "DOUBLESCORE";

    //....................    GAME PLAY   ......................
    public static string LEVEL = "LEVEL";
    public static string SCORE = "SCORE";
    //....................    END   ......................

    public static string CONTINUE = "CONTINUE";







    //.................Resume Screen.....................
    public static string RESUME = "RESUME";
    public static string RESTART = "RESTART";
    //...................End................................


    //....................   COMBO COUNT LINES  ...........................
    public static string COMBOLINE1 = "COMBOLINE1";
    public static string COMBOLINE2 = "COMBOLINE2";
    public static string COMBOLINE3 = "COMBOLINE3";
    public static string COMBOLINE4 = "COMBOLINE4";
    public static string COMBOLINE5 = "COMBOLINE5";
    public static string COMBOLINE6 = "COMBOLINE6";
    //................................END.........................................

    public static string ACTIVATE = "ACTIVATE";
    public static string DEACTIVATE = "DEACTIVATE";
}
