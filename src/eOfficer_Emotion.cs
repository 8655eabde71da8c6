using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    //enum used to determine what face graphic to show
    public enum eOfficer_Emotion
    {
        /// <summary>
        /// neutral is the zero default face.
        /// </summary>
        neutral,
        happy,
        angry
    }
}
