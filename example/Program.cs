// The start: plays Unity's part for the scripts in src/, on the stand-ins in stubs/. It builds the
// scene as the Inspector would wire it, runs the frames, and reads one command a line for the
// touches, keys, collisions and button clicks; after each command it prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds the game's scene from plain GameObjects, wiring each script's references the way the
/// Inspector would, and then drives it from text commands. Crear empties the static PlayerLoop,
/// creates the objects, links the scripts to one another, builds seven level templates under an
/// inactive parent and runs one frame. Comando turns a command into Input flags, frames,
/// SendMessage calls or direct method calls, and Pantalla reads back the visible texts, buttons,
/// level children, positions and material colours. Main prints one report after the first frame and
/// one after each command, until input ends or quit. The scene, time and input are process-wide
/// statics, so only the scene from the latest Crear gets frames.
/// </summary>
public static class Escena
{
    /// <summary>
    /// Builds the scene with every script on its object and runs its first frame. borrar turns
    /// Borrar_user_pago on; the shipped scene has it off.
    /// </summary>
    public static Controlador Crear(bool borrar)
    {
        // Clearing first matters when Crear runs more than once in a process, as the tests do:
        // without it the previous scene's scripts would still get Update and its coroutines would
        // resume. PlayerPrefs live in a file and are not touched here, so saved progress carries
        // into the new scene.
        PlayerLoop.Clear();
        GameObject juego = new GameObject("Controlador");
        // Everything the Inspector would put on the Controlador object goes on this one
        // GameObject; Comando reaches RewardedAdsPlacement through controlador.GetComponent, so it
        // has to stay on this object.
        Controlador controlador = juego.AddComponent<Controlador>();
        Tiempos tiempos = juego.AddComponent<Tiempos>();
        Sonidos sonidos = juego.AddComponent<Sonidos>();
        juego.AddComponent<AudioSource>();
        Anuncios anuncios = juego.AddComponent<Anuncios>();
        juego.AddComponent<Banner>();
        juego.AddComponent<RewardedAdsPlacement>();
        sonidos.clip_choca = new AudioClip { name = "choca" };
        sonidos.clip_meta = new AudioClip { name = "meta" };
        sonidos.clip_newRecord = new AudioClip { name = "newRecord" };
        sonidos.clip_return = new AudioClip { name = "return" };

        GameObject vibrar = new GameObject("Vibrar");
        VibrarEscenario vibrarEscenario = vibrar.AddComponent<VibrarEscenario>();
        vibrarEscenario.velocidad = 2f;
        vibrarEscenario.curva_position = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.5f), new Keyframe(0.75f, -0.5f), new Keyframe(1f, 0f));
        // Escenario is a child of Vibrar, so shake and scroll move separate transforms; the level
        // on screen is taken to be the first child of Escenario, which is what NivelEnPantalla
        // reads.
        MovimientoEscenario escenario = Hijo("Escenario", vibrar).AddComponent<MovimientoEscenario>();
        escenario.velocidad = 0.2f;
        escenario.end = new Vector3(0f, -1500f, 0f);

        // Pantalla lists texts by walking down from volver_atras's parent, which is this Canvas,
        // so a text outside it is never reported.
        GameObject canvas = new GameObject("Canvas");
        Textos textos = Hijo("Textos", canvas).AddComponent<Textos>();
        textos.velocidad = 2f;
        textos.textoLevel_1 = Texto("textoLevel_1", textos.gameObject, "");
        textos.textoTocaPantalla = Texto("textoTocaPantalla", textos.gameObject, "TAP THE SCREEN");
        textos.MenorTiempoJuego = Hijo("MenorTiempoJuego", canvas);
        textos.textoMenorTiempoEnJuego = Texto("textoMenorTiempoEnJuego", textos.MenorTiempoJuego, "");
        textos.NuevoRecord = Hijo("NuevoRecord", canvas);
        textos.textoRecordSuperado = Texto("textoRecordSuperado", textos.NuevoRecord, "NEW RECORD");
        // Starts hidden: its text then fails activeInHierarchy through this parent and is left out
        // of the report until shown.
        textos.NuevoRecord.SetActive(false);
        tiempos.tiempo = Hijo("Tiempo", canvas);
        tiempos.textoTiempo = Texto("textoTiempo", tiempos.tiempo, "");
        tiempos.tiempoFinal = Hijo("TiempoFinal", canvas);
        tiempos.textoTiempoFinal = Texto("textoTiempoFinal", tiempos.tiempoFinal, "");
        tiempos.textoTiempoRecord = Texto("textoTiempoRecord", tiempos.tiempoFinal, "");
        escenario.boton_Reset = Hijo("Boton_Reset", canvas);
        controlador.volver_atras = Hijo("Volver_atras", canvas);

        GameObject jugador = new GameObject("Player");
        jugador.AddComponent<Collider2D>();
        Player player = jugador.AddComponent<Player>();

        // An assignment's value is the assigned value, so each chain gives every listed field the
        // same object.
        controlador.movimientoEscenarioScript = player.movimientoEscenarioScript = tiempos.movimientoEscenarioScript = escenario;
        controlador.textosScript = player.textosScript = tiempos.textosScript = textos;
        controlador.playerScript = player;
        controlador.tiemposScript = player.tiemposScript = escenario.tiemposScript = tiempos;
        controlador.sonidosScript = player.sonidosScript = tiempos.sonidosScript = sonidos;
        controlador.anunciosScript = player.anunciosScript = anuncios;
        escenario.controladorScript = player.controladorScript = tiempos.controladorScript = controlador;
        player.vibrarEscenarioScript = vibrarEscenario;

        // The templates sit under an inactive parent, so RunFrame never calls Awake, Start or
        // Update on their scripts. Each level object itself stays active, and Instantiate copies
        // activeSelf and sets a new parent, so a clone placed in the scene does run.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        controlador.Level = Enumerable.Range(0, 7).Select(n => Nivel(n, prefabs)).ToArray();
        controlador.fondo = new Material { name = "fondo" };
        controlador.objetos = new Material { name = "objetos" };
        // One colour per level: background n is (n/6, 0.2, 1 - n/6, 1), so index 3 is (0.5, 0.2,
        // 0.5, 1); objects n is (1, n/6, 0.5, 1).
        controlador.colores_fondo = Enumerable.Range(0, 7).Select(n => new Color(n / 6f, 0.2f, 1f - n / 6f, 1f)).ToArray();
        controlador.colores_objetos = Enumerable.Range(0, 7).Select(n => new Color(1f, n / 6f, 0.5f, 1f)).ToArray();
        controlador.Borrar_user_pago = borrar;

        // This frame runs Awake, Start and a first Update, so the first report Main prints already
        // shows their effect.
        Frame();
        return controlador;
    }

    /// <summary>
    /// Setting transform.parent appends the child to the parent's list, so children keep creation
    /// order, which Find, NivelEnPantalla and Pantalla follow.
    /// </summary>
    static GameObject Hijo(string nombre, GameObject padre)
    {
        GameObject hijo = new GameObject(nombre);
        hijo.transform.parent = padre.transform;
        return hijo;
    }

    static TMP_Text Texto(string nombre, GameObject padre, string texto)
    {
        TMP_Text componente = Hijo(nombre, padre).AddComponent<TMP_Text>();
        componente.text = texto;
        return componente;
    }

    /// <summary>A level prefab: an animated obstacle, the goal-sound trigger and the goal. No art.</summary>
    static GameObject Nivel(int n, GameObject prefabs)
    {
        // Instantiate appends "(Clone)" to a copy's name, so this level appears on screen as, for
        // example, "Level 1(Clone)".
        GameObject nivel = Hijo("Level " + n, prefabs);
        GameObject obstaculo = Hijo("Obstaculo", nivel);
        MovimientoObjetos movimiento = obstaculo.AddComponent<MovimientoObjetos>();
        movimiento.velocidad = 0.5f;
        movimiento.start = new Vector3(-2f, 1000f, 0f);
        movimiento.end = new Vector3(2f, 1000f, 0f);
        movimiento.startEscala = new Vector2(1f, 1f);
        movimiento.endEscala = new Vector2(2f, 2f);
        // Both curves climb linearly from 0 at time 0 to 1 at time 1 and fall back to 0 at time 2;
        // the rotation curve goes from 0 to 360 over the same two units.
        movimiento.curva_panel = movimiento.curva_escala = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f), new Keyframe(2f, 0f));
        movimiento.curva_rotacion = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(2f, 360f));
        // Only the even levels 0, 2, 4 and 6 get escala set.
        movimiento.escala = n % 2 == 0;
        GameObject sonidoMeta = Hijo("SonidoMeta", nivel);
        // hit and enter find these children by name, and the object passed to the player carries
        // the tag; the goal-sound trigger sits at 1400, below the goal at 1500.
        sonidoMeta.tag = "SonidoMeta";
        sonidoMeta.transform.localPosition = new Vector3(0f, 1400f, 0f);
        GameObject meta = Hijo("Meta", nivel);
        meta.tag = "Meta";
        meta.transform.localPosition = new Vector3(0f, 1500f, 0f);
        // Every child gets a Collider2D so enter passes a non-null collider; GetComponent gives
        // null for an object without one.
        foreach (Transform hijo in nivel.transform)
        {
            hijo.gameObject.AddComponent<Collider2D>();
        }
        return nivel;
    }

    /// <summary>
    /// With no target frame rate set (the default -1) a frame is 1/60 s; a target of 30 would make
    /// it 1/30 s.
    /// </summary>
    static float Paso => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

    public static void Frame()
    {
        PlayerLoop.RunFrame(Paso);
    }

    /// <summary>
    /// Paso is read again on each pass and the float sum can fall just short, so 1 s at 60 fps may
    /// take 60 or 61 frames; zero or negative seconds run none.
    /// </summary>
    public static void Correr(float segundos)
    {
        for (float t = 0f; t < segundos; t += Paso)
        {
            Frame();
        }
    }

    static Transform NivelEnPantalla(Controlador controlador)
    {
        // Null when Escenario has no child, which Comando checks for; with several children only
        // the first counts.
        return controlador.movimientoEscenarioScript.transform.Cast<Transform>().FirstOrDefault();
    }

    /// <summary>Carries out one command; false when the run ends.</summary>
    public static bool Comando(Controlador controlador, string linea)
    {
        // Split at the first space only, so the argument keeps any later spaces; an empty line
        // gives an empty command and lands in default.
        string[] partes = linea.Trim().Split(' ', 2);
        string argumento = partes.Length > 1 ? partes[1] : "";
        switch (partes[0])
        {
            // A tap is two frames: the first sees a new touch (GetMouseButtonDown true because the
            // frame before had none), the second sees the release.
            case "tap":
                Input.touching = true;
                Frame();
                Input.touching = false;
                Frame();
                break;
            // press and release leave Input.touching set for all later frames, so press followed
            // by wait holds the touch for the whole wait.
            case "press":
            case "release":
                Input.touching = partes[0] == "press";
                Frame();
                break;
            // A number that does not parse makes this case fail, and the command falls to default;
            // InvariantCulture means a dot, as in wait 1.5.
            case "wait" when float.TryParse(argumento, NumberStyles.Float, CultureInfo.InvariantCulture, out float segundos):
                Correr(segundos);
                break;
            case "hit":
            case "enter":
                // Only a direct child of the level on screen, matched by exact name, can be a
                // target.
                Transform objetivo = NivelEnPantalla(controlador)?.Find(argumento);
                if (objetivo == null)
                {
                    Console.WriteLine("no " + argumento + " in the level on screen");
                }
                else if (partes[0] == "hit")
                {
                    // Neither hit nor enter runs a frame: the handler runs at once, and a later
                    // wait lets any coroutine it starts go on.
                    controlador.playerScript.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = objetivo.gameObject });
                }
                else
                {
                    controlador.playerScript.gameObject.SendMessage("OnTriggerEnter2D", objetivo.GetComponent<Collider2D>());
                }
                break;
            case "reset":
                // A click can only land on a visible button, so Boton_Reset runs only while
                // Boton_Reset or Volver_atras is active in the hierarchy; both buttons lead to
                // this handler.
                if (controlador.movimientoEscenarioScript.boton_Reset.activeInHierarchy || controlador.volver_atras.activeInHierarchy)
                {
                    controlador.Boton_Reset();
                }
                else
                {
                    Console.WriteLine("no button on screen");
                }
                break;
            case "rewarded":
                controlador.GetComponent<RewardedAdsPlacement>().ShowAd();
                break;
            case "resetrecord":
                controlador.tiemposScript.ResetRecord();
                break;
            case "space":
                // Input.EndFrame clears keyDown at the end of this same frame, so exactly one
                // Update sees the key.
                Input.keyDown = KeyCode.Space;
                Frame();
                break;
            case "quit":
                // Ends Main's loop before another report is printed.
                return false;
            default:
                Console.WriteLine("unknown command: " + linea);
                break;
        }
        return true;
    }

    static IEnumerable<Transform> Descendientes(Transform padre)
    {
        // Depth-first, each child before its own descendants and siblings in creation order, so
        // texts are reported in tree order.
        return padre.Cast<Transform>().SelectMany(hijo => Descendientes(hijo).Prepend(hijo));
    }

    public static string Pantalla(Controlador controlador)
    {
        // Line breaks become spaces and alpha has two decimals: "TIME: \n40 SECONDS" at full
        // opacity prints as "TIME:  40 SECONDS" (alpha 1.00).
        IEnumerable<string> textos = Descendientes(controlador.volver_atras.transform.parent)
            .Select(t => t.GetComponent<TMP_Text>())
            .Where(t => t != null && t.gameObject.activeInHierarchy)
            .Select(t => "\"" + t.text.Replace("\n", " ") + "\" (alpha " + t.color.a.ToString("0.00", CultureInfo.InvariantCulture) + ")");
        IEnumerable<string> botones = new[] { controlador.movimientoEscenarioScript.boton_Reset, controlador.volver_atras }
            .Where(b => b.activeInHierarchy)
            .Select(b => b.name);
        Transform nivel = NivelEnPantalla(controlador);
        IEnumerable<string> objetos = nivel.Cast<Transform>()
            .Select(t => t.gameObject.name + " " + t.localPosition + " rot " + t.localRotation.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture));
        Transform escenario = controlador.movimientoEscenarioScript.transform;
        return "texts: " + string.Join(", ", textos) + "\n"
            + "buttons: " + string.Join(", ", botones) + "\n"
            + "player: " + (controlador.playerScript.gameObject.activeInHierarchy ? "shown" : "hidden") + "\n"
            + "level: " + nivel.gameObject.name + " " + nivel.localPosition + ": " + string.Join(", ", objetos) + "\n"
            + "scene: " + escenario.localPosition + ", shake: " + escenario.parent.localPosition + "\n"
            + "background: " + controlador.fondo.color + ", objects: " + controlador.objetos.color;
    }

    static void Main(string[] args)
    {
        // --borrar anywhere among the arguments turns Borrar_user_pago on.
        Controlador controlador = Crear(args.Contains("--borrar"));
        Console.WriteLine(Pantalla(controlador));
        string linea;
        // End of input gives null and stops the loop before Comando is called; quit stops it
        // through Comando's false.
        while ((linea = Console.ReadLine()) != null && Comando(controlador, linea))
        {
            Console.WriteLine(Pantalla(controlador));
        }
    }
}
