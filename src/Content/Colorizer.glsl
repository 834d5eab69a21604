// Colorizer: a palette pixel shader for the 4-shade sprite sheet. The texel's grey level picks
// one of four colours, darkest quarter black to lightest white, each a float[3] set by
// Sprite.SetColor (one array element a row, so the channels stand in .x).
uniform vec4 black[3];
uniform vec4 dark[3];
uniform vec4 light[3];
uniform vec4 white[3];
uniform sampler2D Texture;

varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    vec4 texel = texture2D(Texture, vTexCoord0.xy);
    float grey = (texel.r + texel.g + texel.b) / 3.0;
    vec3 colour;
    if (grey < 0.25)
        colour = vec3(black[0].x, black[1].x, black[2].x);
    else if (grey < 0.5)
        colour = vec3(dark[0].x, dark[1].x, dark[2].x);
    else if (grey < 0.75)
        colour = vec3(light[0].x, light[1].x, light[2].x);
    else
        colour = vec3(white[0].x, white[1].x, white[2].x);
    gl_FragColor = vec4(colour, texel.a) * vFrontColor;
}
