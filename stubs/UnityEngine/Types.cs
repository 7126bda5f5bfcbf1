// Stand-in for the Unity engine's values and static services: vectors, colour, time, touch
// input, screen, random draws, levels, player preferences and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Color32(byte r, byte g, byte b, byte a)
{
    public byte r = r, g = g, b = b, a = a;
}

public static class Time
{
    public static float timeScale = 1f, deltaTime, time;
}

public struct Touch
{
    public Vector2 position;
}

public static class Input
{
    public static Touch[] touches = new Touch[0];
    public static int touchCount => touches.Length;
}

public static class Screen
{
    public static int width = 1080, height = 1920;
}

public static class Random
{
    // Host side: the generator behind every draw.
    public static System.Random source = new System.Random();

    public static int Range(int min, int max) => source.Next(min, max);
    public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
}

public static class Application
{
    public static int loadedLevel;

    public static void LoadLevel(int index) => Engine.Pending = index;

    // No browser here: the URL is printed.
    public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    public static void Quit() => Engine.Quit = true;
}

// In memory; a missing key, or one of the other type, reads 0.
public static class PlayerPrefs
{
    static Dictionary<string, object> keys = new();

    public static int GetInt(string key) => keys.GetValueOrDefault(key) is int i ? i : 0;
    public static float GetFloat(string key) => keys.GetValueOrDefault(key) is float f ? f : 0f;
    public static void SetInt(string key, int value) => keys[key] = value;
    public static void SetFloat(string key, float value) => keys[key] = value;
    public static void DeleteAll() => keys.Clear();
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine("log: " + message);
}

public class WaitForSeconds(float seconds)
{
    public float seconds = seconds;
}
