// placeholder until the start issue
public static class Program { public static void Main() { } }
