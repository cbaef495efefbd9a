/*
 * Serializable group of scene objects, two texts and a start and end time, so one league entry can
 * be set up as a single inspector field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LeagueButton
{
    public GameObject mRootObject;
    public SpriteText mLeagueTitle;
    public SpriteText mLeagueDate;
    public GameObject mLeagueButton;
    public GameObject mGrayButton;
    public GameObject mLeagueConnector;
    public GameObject mLeagueQualify;

    public DateTime mStart;
    public DateTime mEnd;
}
