using System;
using CoverShooter;
using UnityEngine;
using Xunit;

public class EnergyTests : GameTest
{
    static void LastSaved(double minutesAgo)
    {
        PlayerPrefs.SetString("LineOfGloryLastTime", DateTime.Now.AddMinutes(-minutesAgo).ToBinary().ToString());
    }

    [Fact]
    public void OneEnergyPerFiveMinutesAwayUpToTheCap()
    {
        PlayerPrefs.SetInt("LineOfGloryEnergies", 3);
        LastSaved(23);
        GameManager.GetTimerEnergies();
        Assert.Equal(7, GameManager.energy);
        LastSaved(600);
        GameManager.GetTimerEnergies();
        Assert.Equal(10, GameManager.energy);
    }
}
