/*
 * Holds a colour as hue, saturation, value and alpha, each in the range 0 to 1. It can be built
 * from floats, from 0–255 integers or from a Unity Color, and it turns back into a Color by
 * implicit conversion. Lerp blends hue the short way round the colour wheel.
 */
using UnityEngine;

namespace GarnoNo {
    public struct ColorHSV
    {
        public float h;
        public float s;
        public float v;
        public float a;

        public ColorHSV(float h ,float s ,float v ,float a){
            // Values out of range are clamped, not wrapped, so a hue of 1.2 becomes 1.
            this.h = Mathf.Clamp01(h);
            this.s = Mathf.Clamp01(s);
            this.v = Mathf.Clamp01(v);
            this.a = Mathf.Clamp01(a);
        }
        public ColorHSV(float h ,float s ,float v){
            this.h = Mathf.Clamp01(h);
            this.s = Mathf.Clamp01(s);
            this.v = Mathf.Clamp01(v);
            this.a = 1.0f;
        }

        public ColorHSV(int h ,int s ,int v ,int a){
            // Integers are scaled from 0–255, so 128 gives about 0.502, and 300 clamps to 1.
            this.h = Mathf.Clamp01((float)h / 255.0f );
            this.s = Mathf.Clamp01((float)s / 255.0f );
            this.v = Mathf.Clamp01((float)v / 255.0f );
            this.a = Mathf.Clamp01((float)a / 255.0f );
        }
        public ColorHSV(int h ,int s ,int v){
            this.h = Mathf.Clamp01((float)h / 255.0f );
            this.s = Mathf.Clamp01((float)s / 255.0f );
            this.v = Mathf.Clamp01((float)v / 255.0f );
            this.a = 1.0f;
        }

        public ColorHSV( Color c )
        {
            // Unity fills in h, s and v. Alpha is copied as it is.
            Color.RGBToHSV( c,out this.h,out this.s,out this.v );
            this.a = c.a;
        }

        public static implicit operator Color (ColorHSV c){
            Color r= Color.HSVToRGB( c.h,c.s,c.v );
            r.a = c.a;
            return r;
        }

        //	補間
        public static ColorHSV Lerp( ColorHSV c1 ,ColorHSV c2 ,float t )
        {

            if ( c1.h < c2.h )
            {
                // Example: c1.h 0.1 and c2.h 0.9 are 0.8 apart directly and 0.2 apart through 1.
                // So c1.h becomes 1.1, and at t 0.5 the hue lerps to 1.0.
                if ( ( c2.h - c1.h ) > ( c1.h + 1.0f - c2.h ) )	c1.h = c1.h + 1.0f;
            }else{
                     if ( ( c1.h - c2.h ) > ( c2.h + 1.0f - c1.h ) )	c2.h = c2.h + 1.0f;
                    }
            // Repeat wraps a hue above 1 back into range, so the 1.0 from the example becomes 0.0.
            float h = Mathf.Repeat( Mathf.Lerp( c1.h,c2.h,t ) ,1.0f );
            float s = Mathf.Lerp( c1.s,c2.s,t );
            float v = Mathf.Lerp( c1.v,c2.v,t );

            // The three-argument constructor sets alpha to 1, so the result always has alpha 1
            // whatever the inputs' alphas.
            return new ColorHSV( h,s,v );
        }

        public static  ColorHSV Lerp( Color c1 ,Color c2 ,float t )
        {
            return Lerp( new ColorHSV( c1 ),
                         new ColorHSV( c2 ),
                         t );
        }


    }
}
