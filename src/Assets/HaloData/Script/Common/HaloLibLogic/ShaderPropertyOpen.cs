/// <summary>
/// When a property is open for editing: always (Default), or only once the user has opened it (Customed).
/// </summary>
public enum ShaderPropertyOpen
{
  Default = 0,
  Customed = 1,
}
