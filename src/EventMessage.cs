/*
 * Names the messages the program can raise: generic failure and success, Alerte values, good and
 * bad point results, and per-rule failure or success outcomes.
 */
using UnityEngine;

public enum EventMessage
{
    /// <summary>
    /// No values are set, so Failure is 0 and Success is 1, and inserting a member shifts every
    /// later one.
    /// </summary>
    Failure,
    Success,
    AlerteDanger,
    AlerteFeuRouge,
    AlerteFeuVert,
    AlerteFeuOrange,
    AlertePieton,
    AlertePriorite,
    AlerteStop,
    AlerteTraffic,
    AlerteVitesse30,
    AlerteVitesse50,
    AlerteVitesse70,
    AlerteVitesse90,
    GoodPointFeu,
    BadPointFeu,
    GoodPointStop,
    BadPointStop,
    BadPointCrash,
    BadPointSpeed,
    CrashFailure,
    FeuFailure,
    FeuSuccess,
    SpeedFailure,
    StopFailure,
    StopSuccess,
}
