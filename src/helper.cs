/*
 * Holds static UI and string helpers plus time helpers built on Unix-epoch seconds. In those time
 * helpers, a "day" starts at 06:00 UTC.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class helper
{
    public enum Difficulty { Easy, Medium, Hard }
    public static void VerifyTextFits(Text textObject)
    {
        string words = textObject.text;
        // `" "[0]` is the space character, so words are split on single spaces.
        string[] wordList = words.Split(" "[0]);
        for (int i = 0; i < wordList.Length ; i++)
        {
            textObject.text = wordList[i];
            Canvas.ForceUpdateCanvases();
            // The font only ever shrinks, so the longest word sets the final size for the whole
            // text.
            if (textObject.cachedTextGenerator.lineCount > 1)
            {
                do
                {
                    textObject.fontSize -= 1;
                    Canvas.ForceUpdateCanvases();
                } while (textObject.cachedTextGenerator.lineCount > 1 );
            }
        }
        // Restores the full text once every word fits on one line at the reduced size.
        textObject.text = words;
    }

    public static string GetCommaSeperatedValueAsString(ref string input, string character = ",")
    {
        bool lastValue = false;
        int startIdx = input.IndexOf(character);
        if(startIdx == -1)
        {
            startIdx = input.Length;            
            lastValue = true;        }
        string value = input.Substring(0, startIdx);
        if (!lastValue)
        {
            // Example: "12,34,5" returns "12" and leaves "34,5"; for "5" it returns "5" and leaves
            // input unchanged. Only one character after the match is dropped.
            input = input.Substring(startIdx + 1, input.Length - startIdx - 1);
        }

        return value;
    }

    public static int GetCommaSeperatedValue(ref string input, string character = ",")
    {
        string value = GetCommaSeperatedValueAsString(ref input, character);
        int res = int.Parse(value);
        return res;
    }

    public static int GetCurrentTimestamp()
    {
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Whole seconds since 1970-01-01 UTC, with the fraction cut off.
        int timestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

        return timestamp;
    }

    public static double GetCurrentTimestampInMS()
    {
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        double timestamp = (System.DateTime.UtcNow - epochStart).TotalMilliseconds;

        return timestamp;
    }

    // Returns true if the day has passed between the time stamps
    public static bool CheckForNewDay( int lastTimeCheck, int currentTimeStamp ){

        // Measured against the current clock, not against currentTimeStamp.
        int timeDifference = GetCurrentTimestamp() - lastTimeCheck;

        if( timeDifference >= 86400 ){
            return true;
        }
        
        DateTime timeStamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        timeStamp = timeStamp.AddSeconds(currentTimeStamp);
        
        // Before six the day's reset is the one at six the day before.
        if( timeStamp.Hour < 6){
            timeStamp = timeStamp.AddDays(-1);
        }

        // This value's kind is unspecified, but DateTime subtraction ignores kind, so it acts as
        // 06:00 UTC.
        DateTime nextDay = new DateTime(timeStamp.Year, timeStamp.Month, timeStamp.Day, 6, 0, 0);
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        int nextDayTimestamp = (int)(nextDay - epochStart).TotalSeconds;

        // Example: currentTimeStamp at 05:00 on day D gives a reset at 06:00 on D−1, and any
        // lastTimeCheck before that returns true.
        if(lastTimeCheck < nextDayTimestamp){
            return true;
        }

        return false;
    }

    public static string GetTimeLeftAsString( int time ){
        
        if( time <= 0){
            return string.Empty;
        }

        if( time <= 1 ){
            return "1 SECOND";
        }

        if( time < 60){
            return time + " SECONDS";
        }

        if( time < 60 * 60){
            // Integer division truncates: 90 gives "1 MINUTES" and 3700 gives "1 HOURS".
            time = time / 60;
            return time + " MINUTES";
        }
        
        time = time / (60 * 60);
        return time + " HOURS";
    }

    public static int GetTimeUntilNextDay(){

        DateTime timestamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        timestamp = timestamp.AddSeconds(GetCurrentTimestamp());

        
        if(timestamp.Hour >= 6){
            DateTime tomorrow = new DateTime(timestamp.Year, timestamp.Month, timestamp.Day, 0, 0, 0);
            // Midnight plus 30 hours is 06:00 the next day; for example, from 07:00 this returns
            // 82800.
            tomorrow = tomorrow.AddSeconds(60 * 60 * 30);

            int res = (int)(tomorrow - timestamp).TotalSeconds;
            return res;
        }
        else{
            // Before 06:00, the next reset is at 06:00 the same day.
            DateTime today = new DateTime(timestamp.Year, timestamp.Month, timestamp.Day, 6, 0, 0);
            int res = (int)(today - timestamp).TotalSeconds;
            return res;
        }
    }
}
