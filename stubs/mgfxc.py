#!/usr/bin/env python3
"""Stand-in for MonoGame's effect compiler (mgfxc), which runs only on Windows: packs a GLSL pixel
shader into the compiled effect (.xnb, MGFX version 10, OpenGL) that Content.Load<Effect> reads on
DesktopGL. Taken from the shader's uniform declarations: each `uniform vec4 NAME[N];` is a constant
buffer NAME holding one parameter NAME, an array of N floats (a 16-byte row each); each
`uniform sampler2D NAME;` a 2D sampler, on the next texture slot, with a texture parameter NAME.
One technique of one pass: this pixel shader behind the sprite batch's own vertex shader.
Usage: mgfxc.py SHADER.glsl OUT.xnb"""
import os, re, struct, sys, zlib

def i32(n): return struct.pack('<i', n)

def count(n):
    out = b''
    while n >= 0x80:
        out += bytes([n & 0x7f | 0x80])
        n >>= 7
    return out + bytes([n])

def string(s): return count(len(s.encode())) + s.encode()

def param(cls, typ, name, size, elements=(), value=b''):
    # class, type, name, semantic, no annotations, rows and columns, elements, no struct members
    return (bytes([cls, typ]) + string(name) + string('') + i32(0) + bytes([size, size])
            + i32(len(elements)) + b''.join(elements) + i32(0) + value)

glsl = open(sys.argv[1], 'rb').read()
uniforms = re.findall(r'^\s*uniform\s+(\w+)\s+(\w+)\s*(?:\[(\d+)\])?\s*;', glsl.decode(), re.M)
arrays = [(name, int(n or 1)) for kind, name, n in uniforms if kind == 'vec4']
samplers = [name for kind, name, n in uniforms if kind == 'sampler2D']

single = param(0, 3, '', 1, value=struct.pack('<f', 0))
body = i32(len(arrays)) + b''.join(string(name) + struct.pack('<hi', 16 * n, 1) + struct.pack('<iH', i, 0)
                                   for i, (name, n) in enumerate(arrays))
body += i32(1) + b'\0' + i32(len(glsl)) + glsl + bytes([len(samplers)])
for slot, name in enumerate(samplers):
    body += bytes([0, slot, slot, 0]) + string(name) + bytes([len(arrays) + slot])
body += bytes([len(arrays)] + list(range(len(arrays)))) + b'\0'
body += i32(len(arrays) + len(samplers)) + b''.join(param(0, 3, name, 1, [single] * n) for name, n in arrays)
body += b''.join(param(3, 7, name, 0) for name in samplers)
body += i32(1) + string('Colorize') + i32(0) + i32(1) + string('P0') + i32(0) + i32(-1) + i32(0) + bytes(3)
mgfx = b'MGFX' + bytes([10, 0]) + struct.pack('<I', zlib.crc32(body)) + body + b'MGFX'

content = count(1) + string('Microsoft.Xna.Framework.Content.EffectReader') + i32(0) + count(0) + count(1)
content += i32(len(mgfx)) + mgfx
os.makedirs(os.path.dirname(os.path.abspath(sys.argv[2])), exist_ok=True)
with open(sys.argv[2], 'wb') as f:
    f.write(b'XNBd' + bytes([5, 0]) + i32(10 + len(content)) + content)
