/*
 * Two rating market choices, numbered 0 and 1.
 */
using UnityEngine;

public enum UniRateMarketType
{
    GooglePlay,
    AmazonAppstore
}
