#!/usr/bin/env bash
# Builds, serves stubs/server on loopback and runs the real exe under Mono.
# stubs/server/LastUpdate has CRLF lines; 10.0.0.0 against 9.0.0.0 is misordered as text.
cd "$(dirname "$0")" || exit 1
tmp=$(mktemp -d)
dotnet build -v q stubs/UpdateGame -p:FileVersion=9.0.0.0 -p:OutDir="$tmp/old/" || exit 1
dotnet build -v q src || exit 1
python3 -m http.server 8765 -b 127.0.0.1 -d stubs/server &>/dev/null & server=$!
trap 'kill $server; rm -rf "$tmp"' EXIT
sleep 1
passed=0 failed=0
run() { # folder, then what its output must hold
  cp src/bin/Debug/net48/UpdateTranslationMGT2.exe "$tmp/$1"
  out=$(cd "$tmp/$1" && UPDATE_SERVER=http://127.0.0.1:8765 mono UpdateTranslationMGT2.exe 2>&1)
  ok=1
  for want in "${@:2}" "UpdateTranslationMGT2 1.0.0.0, DLL 10.0.0.0: версия сервера"; do
    grep -qF "$want" <<<"$out" || ok=0
  done
  cmp -s "$tmp/$1/UpdateGame.dll" stubs/server/UpdateGame.dll || ok=0
  if [ $ok = 1 ]; then passed=$((passed+1)); else failed=$((failed+1)); echo "FAIL $1:"; echo "$out"; fi
}
mkdir "$tmp/none" "$tmp/same" "$tmp/older"
touch "$tmp/none/UpdateDLL.exe"
run none "Скачиваю DLL"
[ -e "$tmp/none/UpdateDLL.exe" ] && failed=$((failed+1)) && echo "FAIL: UpdateDLL.exe left"
cp stubs/server/UpdateGame.dll "$tmp/same"
run same "Версия DLL на сервере: 10.0.0.0" "Клиентская версия DLL: 10.0.0.0"
grep -q "Скачиваю\|Обновляю" <<<"$out" && failed=$((failed+1)) && echo "FAIL: same DLL downloaded"
cp "$tmp/old/UpdateGame.dll" "$tmp/older"
run older "Клиентская версия DLL: 9.0.0.0" "Обновляю DLL" "DLL обновлен"
echo "$passed passed, $failed failed"
[ $failed = 0 ]
