#!/usr/bin/env python3
"""Makes the blank placeholder icons (Debian's ImageMagick: /usr/bin/convert) and the stand-in icon
library shell32.dll: a resource-only PE file whose icon groups 31 and 32 are the empty and the full
recycle bin (16 and 32 px 32-bit bitmaps, 256 px PNG), as SHGetStockIconInfo names them."""
import os, struct, subprocess, tempfile

HERE = os.path.dirname(os.path.abspath(__file__))
RES = os.path.join(HERE, '..', '..', 'src', 'RecycleBinC', 'Resources')


def ico(color, sizes, path):
    args = ['/usr/bin/convert']
    for s in sizes:
        args += ['(', '-size', '%dx%d' % (s, s), 'xc:' + color, '-alpha', 'set', ')']
    subprocess.check_call(args + [path])


def icon_images(path):
    d = open(path, 'rb').read()
    n = struct.unpack_from('<H', d, 4)[0]
    out = []
    for i in range(n):
        w, h, cc, r, pl, bc, size, off = struct.unpack_from('<BBBBHHII', d, 6 + 16 * i)
        out.append((d[6 + 16 * i:6 + 16 * i + 8], d[off:off + size]))
    return out


def pe(groups):
    """groups: list of lists of (entry head, image data) -> resource-only PE32 DLL bytes."""
    icons, grp = [], []
    for g in groups:
        ids = []
        for head, data in g:
            if data not in icons:
                icons.append(data)
            ids.append(icons.index(data) + 1)
        grp.append(struct.pack('<HHH', 0, 1, len(g)) + b''.join(
            head + struct.pack('<IH', len(data), i) for (head, data), i in zip(g, ids)))
    # Resource tree: root -> {RT_ICON 3, RT_GROUP_ICON 14} -> id -> language 0 -> data entry.
    types = [(3, icons), (14, grp)]
    def dirhead(n):
        return struct.pack('<IIHHHH', 0, 0, 0, 0, 0, n)
    root_size = 16 + 8 * len(types)
    name_dirs_size = sum(16 + 8 * len(items) for _, items in types)
    leaf_count = sum(len(items) for _, items in types)
    lang_dirs_off = root_size + name_dirs_size
    entries_off = lang_dirs_off + leaf_count * 24
    data_off = entries_off + leaf_count * 16
    rva_base = 0x1000
    tree, leaves, entries, blobs = dirhead(len(types)), b'', b'', b''
    name_dirs, off, leaf = b'', root_size, 0
    for t, items in types:
        tree += struct.pack('<II', t, 0x80000000 | (off + len(name_dirs)))
        nd = dirhead(len(items))
        for k, blob in enumerate(items):
            nd += struct.pack('<II', k + 1, 0x80000000 | (lang_dirs_off + 24 * leaf))
            leaves += dirhead(1) + struct.pack('<II', 0, entries_off + 16 * leaf)
            pos = data_off + len(blobs)
            entries += struct.pack('<IIII', rva_base + pos, len(blob), 0, 0)
            blobs += blob + b'\0' * (-len(blob) % 4)
            leaf += 1
        name_dirs += nd
    rsrc = tree + name_dirs + leaves + entries + blobs
    raw = rsrc + b'\0' * (-len(rsrc) % 0x200)
    vsize = (len(rsrc) + 0xFFF) & ~0xFFF
    dos = b'MZ' + b'\0' * 58 + struct.pack('<I', 0x40)
    coff = b'PE\0\0' + struct.pack('<HHIIIHH', 0x14C, 1, 0, 0, 0, 224, 0x2102)
    opt = struct.pack('<HBBIIIIIIIIIHHHHHHIIIIHHIIIIII', 0x10B, 8, 0, 0, len(raw), 0, 0, 0, 0,
                      0x10000000, 0x1000, 0x200, 4, 0, 0, 0, 4, 0, 0, 0x1000 + vsize, 0x200, 0, 2,
                      0, 0x100000, 0x1000, 0x100000, 0x1000, 0, 16)
    dirs = [(0, 0)] * 16
    dirs[2] = (rva_base, len(rsrc))
    opt += b''.join(struct.pack('<II', *d) for d in dirs)
    sect = b'.rsrc\0\0\0' + struct.pack('<IIIIIIHHI', vsize, rva_base, len(raw), 0x200, 0, 0, 0, 0, 0x40000040)
    head = dos + coff + opt + sect
    return head + b'\0' * (0x200 - len(head)) + raw


if __name__ == '__main__':
    for name, color in [('Black', 'black'), ('Green', 'green'), ('Cyan', 'cyan'), ('Blue', 'blue'),
                        ('Violet', 'violet'), ('Red', 'red'), ('Yellow', 'yellow'), ('White', 'white'),
                        ('RecycleBinC01', '#a0a0a0')]:
        ico(color, [16, 32], os.path.join(RES, name + '.ico'))
    with tempfile.TemporaryDirectory() as tmp:
        groups = []
        for name, color in [('blank', '#d8d8d8'), ('empty', '#c0c8d0'), ('full', '#607080')]:
            path = os.path.join(tmp, name + '.ico')
            ico(color, [16, 32, 256], path)
            groups.append(icon_images(path))
        lib = [groups[0]] * 31 + [groups[1], groups[2]]
        open(os.path.join(HERE, 'shell32.dll'), 'wb').write(pe(lib))
