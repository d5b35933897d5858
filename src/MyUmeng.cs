/*
 * Forwards analytics events to KWUmeng. The overloads that take numbers build the event id by
 * appending each number's decimal text to its name and joining the pieces. A different level
 * therefore gives a separate event id rather than a parameter.
 */
using UnityEngine;


public static class MyUmeng
{
    /// <summary>
    /// 带变量时
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="para"></param>
    /// <param name="paraValue"></param>
    public static void LogEvent(string eventId, string para, string paraValue)
    {
        KWUmeng.Event(eventId, para, paraValue);
    }

    public static void LogEvent(string eventId)
    {
        KWUmeng.Event(eventId);
    }
    /// <summary>
    /// 某关卡单次游戏结束顺序为 关卡+（{游戏结束_[已完成|未完成]_12种游戏方式}|{第X次挑战_{成功|失败}}）
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="level"></param>
    public static void LogEvent(string eventName, int level)
    {

        string str = level.ToString();

        // For example, ("Level", 3) sends "Level3".
        string temp = eventName + str;
        KWUmeng.Event(temp);
    }

    public static void LogEvent(string fatherName, int fatherLevel, string eventName, int level)
    {
        string strFather = fatherLevel.ToString();
        string temp1 = fatherName + strFather;

        string str = level.ToString();
        string temp2 = eventName + str;

        // For example, ("World", 2, "Level", 5) sends "World2Level5", with no separator between
        // the parts.
        string real = temp1 + temp2;
        KWUmeng.Event(real);
    }


    public static void LogEventWithLabel(string eventId, string label)
    {
        KWUmeng.EventWithLabel(eventId, label);
    }

    public static void LogEventWithLabel(string eventName, int level, string label)
    {
        string str = level.ToString();

        string temp = eventName + str;
        // The id is built the same way as LogEvent's, and the label is passed through unchanged.
        KWUmeng.EventWithLabel(temp, label);
    }

    public static void LogEventWithLabel(string fatherName, int fatherLevel, string eventName, int level, string label)
    {
        string strFather = fatherLevel.ToString();
        string temp1 = fatherName + strFather;

        string str = level.ToString();
        string temp2 = eventName + str;

        string real = temp1 + temp2;
        KWUmeng.EventWithLabel(real, label);
    }

}
