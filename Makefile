SHELL := /bin/bash
# Builds the stand-in driver (stubs/), the library, the example and the tests, and runs them under Mono.
NATIVE := $(CURDIR)/stubs/out
RUN := env LD_LIBRARY_PATH=$(NATIVE) MONO_IOMAP=all mono
PACKAGES = $(shell dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
XUNIT = $(PACKAGES)xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
FRAME ?= frame.bmp

.PHONY: all stubs build test example clean

all: test

stubs:
	@if [ -f stubs/Makefile ]; then $(MAKE) -C stubs; fi

build: stubs
	dotnet build -nologo -v q tests/uEye.Tests.csproj
	@if [ -f example/Example.csproj ]; then dotnet build -nologo -v q example/Example.csproj; fi

test: build
	$(RUN) $(XUNIT) tests/bin/Debug/net48/uEye.Tests.dll -noshadow -parallel none | tee test-output.txt; exit $${PIPESTATUS[0]}

example: build
	$(RUN) example/bin/Debug/net48/Example.exe $(FRAME)

clean:
	rm -rf stubs/out src/bin src/obj tests/bin tests/obj example/bin example/obj test-output.txt
