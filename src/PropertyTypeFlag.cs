/*
 * Bit flags for game and actor properties; GameAndActor equals 3.
 */
using System;

[Flags]
public enum PropertyTypeFlag : byte
{
	None = 0,
	Game = 1,
	Actor = 2,
	GameAndActor = Game | Actor
}
