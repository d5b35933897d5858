/*
 * Static wrappers that send analytics events through MobclickAgent as a bare id, an id with a
 * label, or an id with a string dictionary of parameter names to values built from the arguments.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UMeng.
/// </summary>
public class KWUmeng
{

    public KWUmeng() 
    { 

    }
    public static void Event(string eventId)
    {
        MobclickAgent.onEvent(eventId);
    }

    public static void Event(string eventId,string para, string paraValue)
    {
        Dictionary<string, string> characteristics = new Dictionary<string, string>();
        characteristics.Add(para, paraValue);
        MobclickAgent.onEvent(eventId, characteristics);
    }

    public static void Event(string eventId, string[] paras, string[] paraValues)
    {
        Dictionary<string, string> characteristics = new Dictionary<string, string>();
        // paraValues needs at least as many entries as paras, and each name becomes a dictionary
        // key, so a repeated name makes Dictionary.Add throw.
        for (int i = 0; i < paras.Length; ++i)
        {
            characteristics.Add(paras[i], paraValues[i]);
        }
        MobclickAgent.onEvent(eventId, characteristics);
    }

    public static void EventWithLabel(string eventId, string label)
    {
        MobclickAgent.onEvent(eventId, label);
    }

}
