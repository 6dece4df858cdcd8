/*
 * Enumerates five banner size choices, valued from zero in declared order.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

public enum BannerSize
{
    Banner,
    MediumRectangle,
    FullBanner,
    LeaderBoard,
    SmartBanner,
};
