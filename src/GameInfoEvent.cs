/*
 * Forwards game analytics events to an Android Java singleton through Unity's Java bridge. Both
 * overloads create the Java class and its getInstance object on first use and cache them in shared
 * static fields. They then call gameEvent with the enum name and a parameter string. Any exception
 * from the bridge is logged and swallowed, so callers never see a failure.
 */
using System.Text;
using UnityEngine;


public class GameInfoEvent  
{
    private static AndroidJavaClass ajc;
    private static AndroidJavaObject ajo;

    /// <summary>
    /// Sends the event with an empty parameter string.
    /// </summary>
    public static  void SendGameEvent(GameEventType gameEventType)
    {
        StringBuilder parameter = new StringBuilder();
        try
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            }
            if (ajo == null)
            {
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
            ajo.Call("gameEvent", gameEventType.ToString(), parameter.ToString());

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public static void SendGameEvent(GameEventType gameEventType, params string [] event_params)
    {
        StringBuilder parameter = new StringBuilder();
        if (event_params != null && event_params.Length > 0)
        {
            for (int i = 0; i < event_params.Length; i++)
            {
                // Even indexes are keys joined with the next value, and odd indexes add a
                // separator between pairs. For example, {"a","b","c","d"} gives "a-b|c-d", and two
                // items give "a-b" with no separator.
                if (i % 2 == 0)
                {
                    parameter.Append(event_params[i]).Append("-").Append(event_params[i+1]);
                }
                else
                {
                    if (i != event_params.Length - 1)
                        parameter.Append("|");
                }
               
            }
        }
        else
        {
            parameter.Append("");
        }

        try
        {
            // Shares the cached handles with the other overload, so whichever overload runs first
            // creates them.
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            }
            if (ajo == null)
            {
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
            ajo.Call("gameEvent", gameEventType.ToString(), parameter.ToString());

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

    }

}
