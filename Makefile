winlogd.exe: src/winlogd.cs
	mcs -r:System.ServiceProcess -r:System.Configuration.Install -out:$@ $<

test: winlogd.exe
	sh -e tests/forward
