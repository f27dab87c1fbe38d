/*
 * Keeps the sale deadline, the sale purchase count and the coin balance in static fields, loaded
 * once from PlayerPrefs by init and written back on each change. The accessors call init first if
 * it has not run; GetTimeOnSaleLeft reads timeOnSale directly.
 */
using UnityEngine;
using System;

public class DoodlePreferences
{
    /// <summary>
    /// One day in DateTime ticks: 10,000,000 ticks per second times 86,400 seconds.
    /// </summary>
    public const long DAY = 1000L * 10 * 1000 * 60 * 60 * 24;
    private static bool initiliazed = false;
    public static bool isFirstOpen = false;
    private static long timeOnSale;
    private static int OnSaleBuyCount;
    private static int userCoins = 0;

    public static long GetTimeOnSaleLeft()
    {
        // Dividing by 10,000,000 turns ticks into whole seconds, negative once the deadline has
        // passed.
        return (timeOnSale - DateTime.Now.Ticks) / (long) (10000 * 1000);
    }

    public static void init()
    {
        if (initiliazed)
        {
            return;
        }
        initiliazed = true;
        // A missing key defaults to 1, so it counts as first open; setting it to 0 sends later
        // launches to the else branch.
        isFirstOpen = PlayerPrefs.GetInt("firstOpen", 1) == 1;
        if (isFirstOpen)
        {
            // Starts a two-day sale window, stored as a string because PlayerPrefs has no long
            // setter.
            timeOnSale = DateTime.Now.Ticks + DAY * 2;
            PlayerPrefs.SetString("timeOnSale", timeOnSale.ToString());
            PlayerPrefs.SetInt("firstOpen", 0);
        }
        else
        {
            try
            {
                // A missing or malformed value makes Parse throw, and the catch starts a fresh
                // two-day window.
                timeOnSale = System.Int64.Parse(PlayerPrefs.GetString("timeOnSale"));
            }
            catch (Exception e)
            {
                Debug.Log(e.StackTrace);
                timeOnSale = DateTime.Now.Ticks + DAY * 2;
                PlayerPrefs.SetString("timeOnSale", timeOnSale.ToString());
            }
        }

        OnSaleBuyCount = PlayerPrefs.GetInt("OnSaleBuyCount", 0);

        userCoins = PlayerPrefs.GetInt("UserCoins", 0);
    }

    public static int GetOnSaleBuyCount()
    {
        if (!initiliazed)
        {
            init();
        }
        return OnSaleBuyCount;
    }

    public static void SetOnSaleBuyCount(int count)
    {
        if (!initiliazed)
        {
            init();
        }
        OnSaleBuyCount = count;
        PlayerPrefs.SetInt("OnSaleBuyCount", OnSaleBuyCount);
    }

    public static void AddCoins(int coins)
    {
        if (!initiliazed)
        {
            init();
        }
        userCoins += coins;
        PlayerPrefs.SetInt("UserCoins", userCoins);
    }

    public static int GetUserCoins()
    {
        if (!initiliazed)
        {
            init();
        }
        return userCoins;
    }

    public static void SaveCoins()
    {
        if (!initiliazed)
        {
            init();
        }
        PlayerPrefs.SetInt("UserCoins", userCoins);
    }
}
