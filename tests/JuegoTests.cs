using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the scene as the start does, in a folder of its own, and plays it through the
/// start's commands; what the stand-ins play, show or write is read from their output.
/// </summary>
public class JuegoTests : IDisposable
{
    readonly StringWriter salida = new StringWriter();
    readonly string carpeta = Directory.CreateTempSubdirectory().FullName;

    public JuegoTests()
    {
        Directory.SetCurrentDirectory(carpeta);
        Console.SetOut(salida);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(carpeta, true);
    }

    /// <summary>
    /// Comando's result is ignored, so a quit in the list does not stop the commands after it.
    /// </summary>
    static void Comandos(Controlador controlador, params string[] lineas)
    {
        foreach (string linea in lineas) Escena.Comando(controlador, linea);
    }

    /// <summary>
    /// Single fails unless Escenario has exactly one child, so each use also confirms that a
    /// replaced level was taken off it.
    /// </summary>
    static GameObject Nivel(Controlador controlador)
    {
        return controlador.movimientoEscenarioScript.transform.Cast<Transform>().Single().gameObject;
    }

    static bool Visible(Component componente) => componente.gameObject.activeInHierarchy;

    /// <summary>
    /// Counts occurrences by splitting on the text: "[audio] choca\n[audio] meta\n" split on
    /// "[audio]" gives three pieces, so 2.
    /// </summary>
    int Veces(string linea) => salida.ToString().Split(linea).Length - 1;

    [Fact]
    public void Lanzamiento_MuestraElNivel0ConLosColoresDelSiguiente()
    {
        // With level 2 saved the start screen still shows Level 0, yet the expected colours are
        // index 3, one past the saved level.
        PlayerPrefs.SetInt("level", 2);
        Controlador controlador = Escena.Crear(false);

        Assert.Equal("gratis", controlador.estados);
        Assert.True(PlayerPrefs.HasKey("APP_COMPRADA"));
        Assert.Equal("Level 0(Clone)", Nivel(controlador).name);
        Assert.Equal(controlador.colores_fondo[3], controlador.fondo.color);
        Assert.Equal(controlador.colores_objetos[3], controlador.objetos.color);
        Assert.False(Visible(controlador.textosScript) || Visible(controlador.playerScript));
        Assert.False(controlador.tiemposScript.tiempo.activeInHierarchy || controlador.tiemposScript.tiempoFinal.activeInHierarchy);
        Assert.False(controlador.movimientoEscenarioScript.boton_Reset.activeInHierarchy || controlador.volver_atras.activeInHierarchy);
        Assert.False(controlador.textosScript.MenorTiempoJuego.activeInHierarchy);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Lanzamiento_BorraLosDatosSoloConBorrarUserPago(bool borrar)
    {
        // The saved level and record are expected to vanish only with borrar; otherwise the record
        // text shows the saved 30.
        PlayerPrefs.SetInt("level", 2);
        PlayerPrefs.SetInt("tiempoRecord", 30);
        Controlador controlador = Escena.Crear(borrar);

        Assert.Equal(!borrar, PlayerPrefs.HasKey("level"));
        Assert.Equal(!borrar, controlador.textosScript.MenorTiempoJuego.activeInHierarchy);
        Assert.Equal(borrar ? "" : "RECORD: 30 SECONDS", controlador.textosScript.textoMenorTiempoEnJuego.text);
    }

    [Theory]
    [InlineData(1, "pago")]
    [InlineData(2, "gratis")]
    public void Lanzamiento_EstadoSegunAppComprada(int appComprada, string estado)
    {
        // APP_COMPRADA 1 is expected to give pago and 2 gratis, the same state the launch test
        // expects with no key.
        PlayerPrefs.SetInt("APP_COMPRADA", appComprada);

        Assert.Equal(estado, Escena.Crear(false).estados);
    }

    [Fact]
    public void ToqueEnInicio_EmpiezaElNivel1()
    {
        PlayerPrefs.SetInt("tiempoRecord", 30);
        Controlador controlador = Escena.Crear(false);
        // One tap on the start screen is expected to show LEVEL 1, with the new level placed at y
        // = -500.
        Comandos(controlador, "tap");

        Assert.False(controlador.pantalla_de_inicio);
        Assert.Equal("LEVEL 1", controlador.textosScript.textoLevel_1.text);
        Assert.Equal("Level 1(Clone)", Nivel(controlador).name);
        Assert.Equal(new Vector3(0f, -500f, 0f), Nivel(controlador).transform.localPosition);
        Assert.True(Visible(controlador.textosScript) && Visible(controlador.playerScript));
        Assert.True(controlador.tiemposScript.tiempo.activeInHierarchy && controlador.movimientoEscenarioScript.boton_Reset.activeInHierarchy);
        Assert.True(controlador.textosScript.MenorTiempoJuego.activeInHierarchy);
        Assert.Equal("RECORD: 30 SECONDS", controlador.textosScript.textoMenorTiempoEnJuego.text);
    }

    [Fact]
    public void Control_SueltoAvanzaHastaElFinalYPulsadoSeDetiene()
    {
        Controlador controlador = Escena.Crear(false);
        Transform escenario = controlador.movimientoEscenarioScript.transform;
        // The first tap leaves the start screen and the second starts the run; a wait is a whole
        // number of frames, so the position after it is checked within a range.
        Comandos(controlador, "tap", "tap", "wait 1");
        float y = escenario.localPosition.y;

        Assert.True(controlador.movimientoEscenarioScript.estadoJuego);
        Assert.InRange(y, -320f, -290f);
        // Holding the touch keeps the scene still; after the release five seconds are enough to
        // reach end exactly.
        Comandos(controlador, "press", "wait 1");
        Assert.Equal(y, escenario.localPosition.y);
        Comandos(controlador, "release", "wait 5");
        Assert.Equal(controlador.movimientoEscenarioScript.end, escenario.localPosition);
    }

    [Fact]
    public void Tiempo_CuentaSoloConLaPartidaArmadaYSeGuardaAlChocar()
    {
        Controlador controlador = Escena.Crear(false);
        Tiempos tiempos = controlador.tiemposScript;
        // After one tap the timer stays at 0 for 2.5 s; only after the second tap does it count,
        // reaching 2 after 2 s, and a crash stops and saves it.
        Comandos(controlador, "tap", "wait 2.5");
        Assert.Equal("0", tiempos.textoTiempo.text);

        Comandos(controlador, "tap", "wait 2");
        Assert.Equal("2", tiempos.textoTiempo.text);
        Comandos(controlador, "hit Obstaculo", "wait 2");
        Assert.Equal("2", tiempos.textoTiempo.text);
        Assert.Equal(2, PlayerPrefs.GetInt("tiempo"));
    }

    [Fact]
    public void Meta_GuardaElNivelYElTiempoYPasaAlSiguiente()
    {
        Controlador controlador = Escena.Crear(false);
        // Reaching the goal after 1.5 s is expected to save level 1 and a time of 1, show the next
        // level and put Escenario back at its origin with the run stopped.
        Comandos(controlador, "tap", "tap", "wait 1.5", "hit Meta");

        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("tiempo"));
        Assert.Equal("LEVEL 2", controlador.textosScript.textoLevel_1.text);
        Assert.Equal("Level 2(Clone)", Nivel(controlador).name);
        Assert.Equal(new Vector3(), controlador.movimientoEscenarioScript.transform.localPosition);
        Assert.False(controlador.movimientoEscenarioScript.estadoJuego);
    }

    [Fact]
    public void Choque_SuenaVuelveAlInicioVibraYMuestraLosTextos()
    {
        Controlador controlador = Escena.Crear(false);
        Transform escenario = controlador.movimientoEscenarioScript.transform;
        // A crash plays choca once and returns the scene to its origin; the level text is nearly
        // transparent straight after, and 0.1 s later the Vibrar parent has moved.
        Comandos(controlador, "tap", "tap", "wait 1.5", "hit Obstaculo");

        Assert.Equal(1, Veces("[audio] choca"));
        Assert.Equal(new Vector3(), escenario.localPosition);
        Assert.False(controlador.movimientoEscenarioScript.estadoJuego);
        Assert.Equal(1, PlayerPrefs.GetInt("tiempo"));
        Assert.InRange(controlador.textosScript.textoLevel_1.color.a, 0f, 0.1f);
        Comandos(controlador, "wait 0.1");
        Assert.NotEqual(0f, escenario.parent.localPosition.x);
        Assert.Equal("Level 1(Clone)", Nivel(controlador).name);
    }

    [Fact]
    public void SonidoMeta_SoloConElTriggerSonidoMeta()
    {
        Controlador controlador = Escena.Crear(false);
        // Entering the obstacle's trigger plays nothing; only the object tagged SonidoMeta plays
        // meta.
        Comandos(controlador, "tap", "enter Obstaculo");
        Assert.Equal(0, Veces("[audio]"));

        Comandos(controlador, "enter SonidoMeta");
        Assert.Equal(1, Veces("[audio] meta"));
    }

    [Theory]
    [InlineData(0, 40, false)]
    [InlineData(50, 40, true)]
    [InlineData(40, 40, false)]
    public void PantallaFinal_MuestraElTiempoYElRecord(int recordAnterior, int record, bool nuevoRecord)
    {
        // With level 4 saved, one tap and then the goal complete the game. A record of 0 leaves
        // the key unset, so 40 becomes the record with no new-record sign; 50 is beaten by 40 with
        // its sound; an equal 40 is not a new record.
        PlayerPrefs.SetInt("level", 4);
        PlayerPrefs.SetInt("tiempo", 40);
        if (recordAnterior > 0) PlayerPrefs.SetInt("tiempoRecord", recordAnterior);
        Controlador controlador = Escena.Crear(false);
        Comandos(controlador, "tap", "hit Meta");

        Assert.True(controlador.juego_completado);
        Assert.Equal("TIME: \n40 SECONDS", controlador.tiemposScript.textoTiempoFinal.text);
        Assert.Equal("RECORD: \n" + record + " SECONDS", controlador.tiemposScript.textoTiempoRecord.text);
        Assert.Equal(record, PlayerPrefs.GetInt("tiempoRecord"));
        Assert.Equal(nuevoRecord, controlador.textosScript.NuevoRecord.activeInHierarchy);
        Assert.Equal(nuevoRecord ? 1 : 0, Veces("[audio] newRecord"));
        Assert.True(controlador.tiemposScript.tiempoFinal.activeInHierarchy && controlador.volver_atras.activeInHierarchy);
        Assert.False(Visible(controlador.playerScript));
    }

    [Fact]
    public void Reset_YVolverAtras_BorranElProgresoYVuelvenAlInicio()
    {
        Controlador controlador = Escena.Crear(false);
        // Reset after a goal plays return, zeroes level and time and goes back to the start screen
        // with colours index 1; the second half saves level 5 directly, so one tap reaches the
        // completion screen, where reset also hides Volver_atras.
        Comandos(controlador, "tap", "tap", "wait 1.5", "hit Meta", "reset");

        Assert.Equal(1, Veces("[audio] return"));
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
        Assert.Equal(0, PlayerPrefs.GetInt("tiempo"));
        Assert.True(controlador.pantalla_de_inicio);
        Assert.Equal("Level 0(Clone)", Nivel(controlador).name);
        Assert.Equal(controlador.colores_fondo[1], controlador.fondo.color);
        Assert.False(Visible(controlador.playerScript) || controlador.movimientoEscenarioScript.boton_Reset.activeInHierarchy);

        PlayerPrefs.SetInt("level", 5);
        Comandos(controlador, "tap");
        Assert.True(controlador.juego_completado);
        Comandos(controlador, "reset");
        Assert.False(controlador.juego_completado || controlador.volver_atras.activeInHierarchy);
        Assert.Equal("Level 0(Clone)", Nivel(controlador).name);
    }

    [Fact]
    public void Anuncios_ComoMuchoUnoCada300Segundos()
    {
        Controlador controlador = Escena.Crear(false);
        // A crash within the first 300 s shows no video; after 300 s a crash shows one, and a
        // reset one second later shows none more.
        Comandos(controlador, "tap", "tap", "hit Obstaculo", "wait 1");
        Assert.Equal(0, Veces("[ad] video"));

        Comandos(controlador, "wait 300", "hit Obstaculo", "wait 1");
        Assert.Equal(1, Veces("[ad] video"));
        Comandos(controlador, "reset", "wait 1");
        Assert.Equal(1, Veces("[ad] video"));
    }

    [Fact]
    public void Banner_SeMuestraAlEstarListo()
    {
        Escena.Crear(false);

        // The banner line is printed once, while the scene is built.
        Assert.Equal(1, Veces("[banner] banner"));
    }

    [Fact]
    public void VideoRecompensado_SeMuestraAlPedirlo()
    {
        Comandos(Escena.Crear(false), "rewarded");

        Assert.Equal(1, Veces("[ad] rewardedVideo"));
    }

    [Fact]
    public void Objetos_SeMuevenGiranYEscalanSoloConEscala()
    {
        Controlador controlador = Escena.Crear(false);
        // Level 0 has escala set, so after 0.5 s on the start screen its obstacle is near x = -1,
        // 45 degrees and scale 1.25; Level 1, shown after the tap, has it off and keeps scale 1
        // while moving alike.
        Escena.Correr(0.5f);
        Transform obstaculo = Nivel(controlador).transform.Find("Obstaculo");

        Assert.InRange(obstaculo.localPosition.x, -1.05f, -0.95f);
        Assert.InRange(obstaculo.localRotation.eulerAngles.z, 43f, 47f);
        Assert.InRange(obstaculo.localScale.x, 1.24f, 1.26f);
        Comandos(controlador, "tap", "wait 0.5");
        obstaculo = Nivel(controlador).transform.Find("Obstaculo");
        Assert.InRange(obstaculo.localPosition.x, -1.05f, -0.95f);
        Assert.Equal(new Vector3(1f, 1f, 1f), obstaculo.localScale);
    }

    [Fact]
    public void Textos_AparecenDeTransparenteAOpaco()
    {
        Controlador controlador = Escena.Crear(false);
        TMP_Text texto = controlador.textosScript.textoTocaPantalla;
        // Right after the tap the text is nearly transparent, partly visible 0.2 s later and fully
        // opaque after another second.
        Comandos(controlador, "tap");
        Assert.InRange(texto.color.a, 0f, 0.1f);

        Comandos(controlador, "wait 0.2");
        Assert.InRange(texto.color.a, 0.1f, 0.9f);
        Comandos(controlador, "wait 1");
        Assert.True(texto.color.a >= 1f);
    }

    [Fact]
    public void Espacio_GuardaCapturasNumeradas()
    {
        // Two presses write Screenshot1.png and Screenshot2.png in the test's own folder.
        Comandos(Escena.Crear(false), "space", "space");

        Assert.True(File.Exists("Screenshot1.png") && File.Exists("Screenshot2.png"));
    }

    [Fact]
    public void ResetRecord_BorraElMejorTiempo()
    {
        PlayerPrefs.SetInt("tiempoRecord", 30);
        Comandos(Escena.Crear(false), "resetrecord");

        Assert.False(PlayerPrefs.HasKey("tiempoRecord"));
    }

    [Fact]
    public void Progreso_SeConservaAlReiniciar()
    {
        // The first scene reaches the goal and saves level 1; the second Crear reads the same
        // PlayerPrefs file, so it starts with colours index 2, time 1 and, after a tap, LEVEL 2.
        Comandos(Escena.Crear(false), "tap", "tap", "wait 1.5", "hit Meta");
        Controlador controlador = Escena.Crear(false);

        Assert.Equal(controlador.colores_fondo[2], controlador.fondo.color);
        Assert.Equal("1", controlador.tiemposScript.textoTiempo.text);
        Comandos(controlador, "tap");
        Assert.Equal("LEVEL 2", controlador.textosScript.textoLevel_1.text);
    }
}
