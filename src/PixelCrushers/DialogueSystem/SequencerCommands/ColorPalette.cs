/*
 * Maps a color name from a sequencer parameter to a Unity Color. Red, green and blue use their own
 * RGB values instead of Unity's constants.
 */
using System;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public static class ColorPalette {

		public enum ColorList {
			transparent = 0,
			black = 1,
			gray = 2,
			white = 3,
			red = 4,
			green = 5,
			blue = 6,
			cyan = 7,
			magenta = 8,
			yellow = 9,
		}

		public static Color GetColor (string colorName) {
			ColorList colorType;
			Color color = Color.clear;

			// The parse ignores case, so "RED" gives red. A numeric string also parses: "4" gives
			// red, but "42" hits the default case and gives clear. Null or an unknown name throws,
			// the exception is caught, and the result is transparent.
			try {
				colorType = (ColorList)Enum.Parse (typeof(ColorList), colorName, true);
			} catch (Exception) {
				colorType = ColorList.transparent;
			}

			switch (colorType) {
			case ColorList.transparent:
				color = Color.clear;
				break;
			case ColorList.black:
				color = Color.black;
				break;
			case ColorList.gray:
				color = Color.gray;
				break;
			case ColorList.white:
				color = Color.white;
				break;
			case ColorList.red:
				color = new Color (0.61f, 0.29f, 0.29f);
				break;
			case ColorList.green:
				color = new Color (0.25f, 0.56f, 0.25f);
				break;
			case ColorList.blue:
				color = new Color (0.22f, 0.3f, 0.52f);
				break;
			case ColorList.cyan:
				color = Color.cyan;
				break;
			case ColorList.magenta:
				color = Color.magenta;
				break;
			case ColorList.yellow:
				color = Color.yellow;
				break;
			default:
				color = Color.clear;
				break;
			}

			return color;
		}
	}
}
