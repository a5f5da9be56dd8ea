# Stand-in environment, not project code: sourced by start.sh and run-tests.sh. Builds the
# LD_PRELOAD library if needed and points Mono's registry at a folder of its own.
STUBS="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
mkdir -p "$STUBS/bin"
if [ ! -f "$STUBS/bin/serialpty.so" ] || [ "$STUBS/serialpty.c" -nt "$STUBS/bin/serialpty.so" ]; then
	gcc -shared -fPIC -o "$STUBS/bin/serialpty.so" "$STUBS/serialpty.c" -ldl
fi
export LD_PRELOAD="$STUBS/bin/serialpty.so"
export MONO_REGISTRY_PATH="$STUBS/bin/registry"
