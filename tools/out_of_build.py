#!/usr/bin/env python3
"""Keeps the out-of-build list of Assembly-CSharp.csproj and the README's list in step.

Recompute the Compile Remove list of Assembly-CSharp.csproj: start from all files
(or from the current list with --keep), build, remove the files with errors, repeat.
Then try once more the removed files whose errors name only types that the build now declares."""
import re, subprocess, sys, os, collections

# Files kept out for good: another copy of the same class is built.
LEFT_OUT = {
    '002_ServerCommon/src/Hit_ID_SaveCalss.cs': 'repeats `Hit_ID_SaveCalss`, which stands as a struct in SupporterAction.cs (the copy the callers use)',
    '002_ServerCommon/src/ServerCommon/GameConstraintsLoader.cs': 'repeats the nested `GameConstraints.GameConstraintsLoader`, which the callers use',
    '002_ServerCommon/src/ServerCommon/DataTables/GuildFloorScore.cs': 'an older form of the row class nested in `GuildRaidTable`, which the callers use',
    '002_ServerCommon/src/ServerCommon/DataTables/GuildRaidBuff.cs': 'an older form of the row class nested in `GuildRaidTable`, which the callers use',
    '002_ServerCommon/src/ServerCommon/DataTables/GuildRaidScoreRewards.cs': 'an older form of the row class nested in `GuildRaidTable`, which the callers use',
    '002_ServerCommon/src/ServerCommon/DataTables/GuildRewardBoxBoardList.cs': 'an older form of the row class nested in `GuildRaidTable`, which the callers use',
    '002_ServerCommon/src/ServerCommon/DataTables/GuildTowerCateList.cs': 'an older form of the row class nested in `GuildRaidTable`, which the callers use',
    '002_ServerCommon/src/ServerCommon/DataTables/GuildTowerList.cs': 'an older form of the row class nested in `GuildRaidTable`, which the callers use',
}
root = sys.argv[1] if len(sys.argv) > 1 and not sys.argv[1].startswith('-') else os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
keep = '--keep' in sys.argv
proj = os.path.join(root, 'Assembly-CSharp.csproj')
B, E = '    <!-- BEGIN OUT OF BUILD -->\n', '    <!-- END OUT OF BUILD -->\n'
def read_list():
    s = open(proj).read()
    body = s[s.index(B)+len(B):s.index(E)]
    return set(re.findall(r'<Compile Remove="([^"]+)"', body))
def write_list(files):
    s = open(proj).read()
    body = ''.join('    <Compile Remove="%s" />\n' % f for f in sorted(files))
    s = s[:s.index(B)+len(B)] + body + s[s.index(E):]
    open(proj, 'w').write(s)
fixed = set(LEFT_OUT)
rx = re.compile(r'^(.*?\.cs)\(\d+,\d+\): error (CS\d+): (.*?)( \[/.*)?$', re.M)
def build(out):
    write_list(out)
    r = subprocess.run(['dotnet', 'build', proj, '-nologo', '-clp:ErrorsOnly', '-v:q', '/p:RunAnalyzers=false'],
                       cwd=root, capture_output=True, text=True)
    errs, other = {}, []
    for line in r.stdout.splitlines():
        m = rx.match(line.strip())
        if m:
            p = os.path.relpath(m.group(1), root)
            if p.startswith('stubs') or p.startswith('tests'):
                other.append(line)
            else:
                errs.setdefault(p, set()).add(m.group(3))
        elif ': error' in line:
            other.append(line)
    if other:
        print('\n'.join(sorted(set(other))[:20]))
        if not errs:
            sys.exit(1)
    return errs
def converge(out, why):
    it = 0
    while True:
        it += 1
        errs = build(out)
        print('iteration %d: %d files with errors, %d out' % (it, len(errs), len(out | set(errs))), flush=True)
        if not errs:
            return out
        for f, e in errs.items():
            why[f] = e
        out = out | set(errs)
def declared(files):
    names = set()
    for f in files:
        try:
            s = open(os.path.join(root, f), encoding='utf-8-sig', errors='replace').read()
        except OSError:
            continue
        names.update(re.findall(r'\b(?:class|enum|struct|interface|delegate\s+\S+)\s+(\w+)', s))
    return names
why = {}
out = converge((read_list() if keep else set()) | fixed, why)
allfiles = set(subprocess.run('git ls-files -co --exclude-standard "001_part/src/*.cs" "002_ServerCommon/src/*.cs"', shell=True, cwd=root, capture_output=True, text=True).stdout.split())
for rnd in range(3):
    names = declared(allfiles - out)
    retry = set()
    for f in out - fixed:
        msgs = why.get(f, set())
        missing = set()
        for m in msgs:
            missing.update(re.findall(r"'(\w+)' could not be found|name '(\w+)' does not exist|'(\w+)' is an ambiguous", m) and
                           [x for t in re.findall(r"'(\w+)' could not be found|name '(\w+)' does not exist|'(\w+)' is an ambiguous", m) for x in t if x] or ['?'])
        if msgs and missing and all(n in names for n in missing):
            retry.add(f)
    if not retry:
        break
    print('retrying %d files' % len(retry))
    before = len(out)
    out = converge(out - retry, why)
    if len(out) >= before:
        for f in sorted(retry)[:20]:
            errs = build(out - {f})
            if not errs:
                out = out - {f}
                print('  back in:', f)
        break
write_list(out)
assert not build(out), 'final list does not build'
total = len(allfiles)
print('in build: %d of %d; out: %d' % (total - len(out), total, len(out)))

# The README's section, from the same list.
NOTES = {
    '002_ServerCommon/src/PvpUI.cs':
        'the older arena screen: it keeps the old arena\'s `ReadyArenaMatchResultParameter` in `ManagerCS.ArenaData`, which the battle code reads as the world arena\'s `WorldArena_StartResultInfo` (`my_team`, `enemy_team`); no screen opens `PvpUI`',
    '002_ServerCommon/src/ServerCommon/FastBinProtocols/FBP_Flow_EnterLobbyFastResult.cs':
        'calls binary `SerializeToBytes`/`DeserializeFromBytes` on about 40 ServerCommon classes (HeroCompanion, ItemArticle, FinanceParameter ...) that have none; nothing but `PacketType` names it',
}
out = sorted(out)
fixed = sorted(LEFT_OUT)
rest = [f for f in out if f not in fixed]
lines = ['<!-- BEGIN OUT OF BUILD (generated from Assembly-CSharp.csproj) -->', '',
         'Left out for good, because another copy of the same class is built:', '']
for f in fixed:
    lines.append('- `%s`: %s.' % (f, LEFT_OUT[f]))
noted = [f for f in rest if f in NOTES]
unnoted = [f for f in rest if f not in NOTES]
if noted:
    lines += ['', 'Left out, each for the reason given:', '']
    for f in noted:
        lines.append('- `%s`: %s.' % (f, NOTES[f]))
if unnoted:
    groups = collections.OrderedDict()
    for f in unnoted:
        d, n = f.rsplit('/', 1)
        groups.setdefault(d, []).append(n)
    lines += ['', '%d files are not in the build yet: each still uses a class or member that is missing '
              '(the open issues name them), or a file that is out. By folder:' % len(unnoted), '']
    for d, names in groups.items():
        lines.append('- `%s/` (%d): %s' % (d, len(names), ', '.join(names)))
lines += ['', '<!-- END OUT OF BUILD -->']
p = os.path.join(root, 'README.md')
r = open(p).read()
a, b = r.index('<!-- BEGIN OUT OF BUILD'), r.index('<!-- END OUT OF BUILD -->') + len('<!-- END OUT OF BUILD -->')
open(p, 'w').write(r[:a] + '\n'.join(lines) + r[b:])
print(len(rest), 'not yet,', len(fixed), 'for good')
