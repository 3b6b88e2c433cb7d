/*
 * Random color helpers: a fixed palette of six shades for boxes, and generators that build a color
 * from two fixed channel levels plus one random level. In the generators, one channel gets
 * saturation, one gets brightness and the third a random integer between them, each divided by
 * 255. Which channel gets which value is chosen at random, optionally restricted by EnumColor.
 */
using UnityEngine;

public static class GenerateColors
{
    /// <summary>
    /// RED, GREEN and BLUE name the channel that the three-argument overload holds at the
    /// brightness level; ANY defers to the six-way overload.
    /// </summary>
    public enum EnumColor { RED = 0, GREEN = 1, BLUE = 2, ANY = 3 };

    /// <summary>
    /// Picks one of six fixed shades with equal chance.
    /// </summary>
    public static Color GetRandomBoxColor()
    {
        int i = Random.Range(0, 6);
        switch (i)
        {
            case 0:
                return new Color(254f / 255f, 238f / 255f, 117f / 255f);
            case 1:
                return new Color(255f / 255f, 188f / 255f, 71f / 255f);
            case 2:
                return new Color(233f / 255f, 183f / 255f, 96f / 255f);
            case 3:
                return new Color(162f / 255f, 130f / 255f, 71f / 255f);
            case 4:
                return new Color(183f / 255f, 145f / 255f, 78f / 255f);
            case 5:
                return new Color(237f / 255f, 202f / 255f, 140f / 255f);
            default:
                return Color.black;
        }
    }

    // generates random colors, not bad but not good
    public static Color GenerateColor(int saturation = 0, int brightness = 255)
    {
        // Each of the six cases assigns saturation, brightness and the random value to red, green
        // and blue in a different order. For example, with the defaults 0 and 255, case 2 gives
        // red 1, blue 0 and green r/255 with r from 0 to 254, a red-to-yellow color. Random.Range
        // on ints excludes brightness and returns saturation when the two are equal.
        int i = Random.Range(0, 6);
        switch (i)
        {
            case 0:
                return
                    new Color(
                            saturation / 255.0f,
                            brightness / 255.0f,
                            Random.Range(saturation, brightness) / 255.0f
                            );
            case 1:
                return
                    new Color(
                            brightness / 255.0f,
                            saturation / 255.0f,
                            Random.Range(saturation, brightness) / 255.0f
                            );
            case 2:
                return
                    new Color(
                            brightness / 255.0f,
                            Random.Range(saturation, brightness) / 255.0f,
                            saturation / 255.0f
                            );
            case 3:
                return
                    new Color(
                            saturation / 255.0f,
                            Random.Range(saturation, brightness) / 255.0f,
                            brightness / 255.0f
                            );
            case 4:
                return
                    new Color(
                            Random.Range(saturation, brightness) / 255.0f,
                            saturation / 255.0f,
                            brightness / 255.0f
                            );
            case 5:
                return
                    new Color(
                            Random.Range(saturation, brightness) / 255.0f,
                            brightness / 255.0f,
                            saturation / 255.0f
                            );
            default:
                // shouldn't happen
                return Color.black;
        }

    }

    // generates random, more monochrome color
    public static Color GenerateColor(int saturation, int brightness, EnumColor color)
    {
        // i decides which of the two remaining channels gets saturation and which gets the random
        // value. Since i is only 0 or 1, RED, GREEN and BLUE each return inside their inner
        // switch, and black is reached only for a value outside the four members.
        int i = Random.Range(0, 2);
        switch (color)
        {
            case EnumColor.RED:
                switch (i)
                {
                    case 0: // Green
                        return
                            new Color(
                                    brightness / 255.0f,
                                    saturation / 255.0f,
                                    Random.Range(saturation, brightness) / 255.0f
                                    );
                    case 1: // Blue
                        return
                            new Color(
                                    brightness / 255.0f,
                                    Random.Range(saturation, brightness) / 255.0f,
                                    saturation / 255.0f
                                    );
                }
                break;

            case EnumColor.GREEN:
                switch (i)
                {
                    case 0: // red
                        return
                            new Color(
                                    saturation / 255.0f,
                                    brightness / 255.0f,
                                    Random.Range(saturation, brightness) / 255.0f
                                    );
                    case 1: // blue
                        return
                            new Color(
                                    Random.Range(saturation, brightness) / 255.0f,
                                    brightness / 255.0f,
                                    saturation / 255.0f
                                    );
                }
                break;

            case EnumColor.BLUE:
                switch (i)
                {
                    case 0: // red
                        return
                            new Color(
                                    saturation / 255.0f,
                                    Random.Range(saturation, brightness) / 255.0f,
                                    brightness / 255.0f
                                    );
                    case 1: // green
                        return
                            new Color(
                                    Random.Range(saturation, brightness) / 255.0f,
                                    saturation / 255.0f,
                                    brightness / 255.0f
                                    );
                }
                break;
            case EnumColor.ANY:
                // do random :)
                return GenerateColor(saturation, brightness);
        }
        // shouldn't happen
        return Color.black;
    }
}
