/*
 * Saves the first three command-line arguments as the URL, user and password settings, then prints
 * both login checks.
 */
using System;
using IEToolbarEngine;

class Program
{
    static void Main(string[] args)
    {
        BL bl = new BL();
        bl.RegistryWrite(bl.URL_key, args[0]);
        bl.RegistryWrite(bl.USER_key, args[1]);
        bl.RegistryWrite(bl.PASS_key, args[2]);
        Console.WriteLine("Login: " + bl.Login() + ", IsLoged: " + bl.IsLoged());
    }
}
