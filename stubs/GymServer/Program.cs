// Stand-in for the gym's REST server: the gym directory (v1/gym, v1/gym/param) and each gym's API
// (gimnasios/{gym}/api/v1/...) that the app calls through BaseService. It is plain and small: every
// answer is computed from the seed datos.json (embedded in the assembly) and from the requests made
// since this server was created; the state lives in memory and starts afresh with each Crear.
// All seed dates are day (or minute) offsets from today, so the data works on any day.
//
// Seed members (all with document type DNI; the document number is also the app's password):
// | Socio            | NroDocumento | Id                                   | For                                          |
// |------------------|--------------|--------------------------------------|----------------------------------------------|
// | Martín Gómez     | 30111222     | c1000000-0000-4000-8000-000000000001 | every module: all modules, "Pack Funcional y  |
// |                  |              |                                      | Spinning" (Funcional 7, Spinning 3 left;      |
// |                  |              |                                      | expires in 20 days -> alert),                 |
// |                  |              |                                      | "Musculacion Libre" (Tipo 0; expires in 3     |
// |                  |              |                                      | days -> alert), routines, diets, measures     |
// |                  |              |                                      | (newest 70 kg / 175 cm), unread message from  |
// |                  |              |                                      | Laura Pérez, no pending survey; male          |
// | Carlos Díaz      | 28999888     | c1000000-0000-4000-8000-000000000002 | "Inhabilitado": every payment expired         |
// | Lucía Fernández  | 33444555     | c1000000-0000-4000-8000-000000000003 | two pending surveys (Laura Pérez, Diego       |
// |                  |              |                                      | Romero); enabled, no diets; female            |
// | Usuario Demo     | 789          | c1000000-0000-4000-8000-000000000004 | the app's demo sign-in (TEST / 123456):       |
// |                  |              |                                      | enabled, no "Nutricion" module, "Plan Demo"   |
// |                  |              |                                      | with Funcional CantidadClases 0 (no credit)   |
// Document types (in this order): LE, DNI (7d0c0000-0000-4000-8000-000000000002), Pasaporte.
// Gyms: "Zeta Fitness" (gimnasios/zeta-fitness/) and "Alfa Gym" (gimnasios/alfa-gym/), one data set.
// Branches: Sede Centro (every member's own), Sede Sur (only through "Musculacion Libre"),
// Sede Norte (no member has access; Funcional at 10:00 is held there).
//
// Class Ids: a class is timetable entry N ("Numero" in Cronograma) on date D, and its Id is the Guid
// "yyyyMMdd-0000-0000-0000-NNNNNNNNNNNN" (e.g. 20261214-0000-0000-0000-000000000011 is entry 11 on
// 14/12/2026); the server reads the class back from the Id alone.
// Timetable days are letters: L M X J V S D (lunes .. domingo).
// Tomorrow's 07:00 Spinning (entry 2, one place) is full: Lucía holds it. Entry 13 (Funcional 08:00)
// may be cancelled no later than 2 days before it, so a booking of it tomorrow cannot be cancelled.
// Credits: for each plan whose last payment is still current (ProximoVencimiento today or later),
// each Tipo 1 activity gives CantidadClases minus the member's active bookings of that activity in
// classes on or after that payment's date.

using System.Globalization;
using System.Text.Json;

var indice = Array.FindIndex(args, a => a == "--urls");
var url = indice >= 0 && indice + 1 < args.Length ? args[indice + 1]
    : args.FirstOrDefault(a => a.StartsWith("--urls="))?["--urls=".Length..] ?? "http://127.0.0.1:5080";
ServidorGym.Crear(url).Run();

public static class ServidorGym
{
    /// <summary>Builds a fresh server, with fresh state from the seed, listening on url (port 0 picks a free one).</summary>
    public static WebApplication Crear(string url)
    {
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = [] });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o =>
        {
            o.SerializerOptions.PropertyNamingPolicy = null;
            o.SerializerOptions.PropertyNameCaseInsensitive = true;
        });
        var app = builder.Build();
        var e = new EstadoGym(CargarDatos());

        // Gym directory, at the server root.
        app.MapGet("/v1/gym", (HttpRequest req) => e.Datos.Gimnasios.Select(g => new
        {
            g.Nombre,
            ServicioRest = $"{req.Scheme}://{req.Host}{req.PathBase}/gimnasios/{g.Slug}/",
            Icon = g.Icono
        }));
        app.MapGet("/v1/gym/param", (string? gymName) =>
            e.Datos.Gimnasios.FirstOrDefault(g => g.Nombre.Equals(gymName?.Trim(), StringComparison.OrdinalIgnoreCase)) is { } g
                ? Results.Ok(g.Parametros) : Error(404, "No existe el gimnasio"));

        // Each gym's API; an unknown gym is 404.
        var api = app.MapGroup("/gimnasios/{gym}/api/v1").AddEndpointFilter(async (ctx, next) =>
            e.Datos.Gimnasios.Any(g => g.Slug == ctx.HttpContext.GetRouteValue("gym") as string)
                ? await next(ctx) : Error(404, "No existe el gimnasio"));

        api.MapGet("tipodocumento", () => e.Datos.TiposDocumento);
        api.MapGet("persona/xamarin", (string? tipoDocumento, string? numeroDocumento) =>
            Guid.TryParse(tipoDocumento, out var tipo) && e.Datos.Socios.FirstOrDefault(s =>
                s.TipoDocumentoId == tipo && s.NroDocumento == numeroDocumento?.Trim()) is { } s
                ? Results.Ok(e.Persona(s)) : Error(404, "No existe la persona"));
        api.MapPut("registro", (string? id, RegistroPedido pedido) =>
            Con(e.Socio(id), s => e.Registrar(s, pedido.CelularImei)));
        api.MapGet("cliente/xamarin", (string? id) => Con(e.Socio(id), e.ClienteXam));
        api.MapGet("modulo", () => e.Datos.Modulos.Select(m => new { m.Nombre, m.Imagen, m.EsFacturable, m.EsSeleccionable }));
        api.MapGet("cliente/encuesta", (string? id) => Con(e.Socio(id), e.EncuestasPendientes));
        api.MapPut("encuesta", (string? id, EncuestaPedido pedido) =>
            e.Calificar(id, pedido) is { } r ? Results.Ok(r) : Error(404, "No existe la encuesta"));
        api.MapGet("cliente/alertapago", (string? id) => Con(e.Socio(id), e.Alertas));
        api.MapGet("clase", (string? fecha) =>
            DateTime.TryParseExact(fecha, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dia)
                ? Results.Ok(e.ClasesDelDia(dia)) : Error(400, "La fecha debe tener el formato yyyyMMdd"));
        api.MapPost("reserva", (ReservaPedido pedido) => e.Reservar(pedido));
        api.MapDelete("reserva", (string? id) => e.Anular(id));
        api.MapGet("pago/{id}", (string id) => Con(e.Socio(id), e.PagosIndex));
        api.MapGet("cliente/rutina/xamarin", (string? idCliente) => Con(e.Socio(idCliente), e.Rutinas));
        api.MapGet("rutina/gruposmusculares", () => e.Datos.GruposMusculares);
        api.MapGet("ejercicio", (string? id) => id is null ? Results.Ok(e.Datos.Ejercicios)
            : e.Datos.Ejercicios.FirstOrDefault(x => Guid.TryParse(id, out var g) && x.Id == g) is { } ej
                ? Results.Ok(ej) : Error(404, "No existe el ejercicio"));
        api.MapGet("cliente/dieta/xamarin", (string? idCliente) => Con(e.Socio(idCliente), e.Dietas));
        api.MapGet("cliente/medidas/xamarin", (string? idCliente) => Con(e.Socio(idCliente), e.Medidas));
        api.MapGet("sede", () => e.Datos.Sedes);
        api.MapGet("profesor", () => e.Datos.Profesores.Select(p => new
        {
            p.Id,
            p.NombreCompleto,
            Actividades = e.Datos.Actividades.Where(a => a.Profesores.Contains(p.Id)).Select(a => new { a.Id, a.Nombre }),
            p.Foto
        }));
        api.MapGet("cliente/mensajes", (string? idCliente, string? idProfesor) =>
            Con(e.Socio(idCliente), s => Guid.TryParse(idProfesor, out var p) && e.Datos.Profesores.Any(x => x.Id == p)
                ? Results.Ok(e.Conversacion(s.Id, p)) : Error(404, "No existe el profesor")));
        api.MapPost("mensaje", (MensajePedido pedido) => e.Enviar(pedido));
        api.MapGet("noticia", () => e.Datos.Noticias.OrderByDescending(n => n.FechaDias).Select(n => new
        {
            n.Id, n.Titulo, Fecha = EstadoGym.Dia(n.FechaDias), n.Detalle
        }));
        return app;
    }

    /// <summary>A non-2xx answer whose body is a ResponseError {Message}.</summary>
    internal static IResult Error(int codigo, string mensaje) => Results.Json(new { Message = mensaje }, statusCode: codigo);

    /// <summary>404 for an unknown member, else the answer built for the member.</summary>
    static IResult Con(Socio? socio, Func<Socio, object> respuesta)
    {
        if (socio is null) return Error(404, "No existe el cliente");
        var r = respuesta(socio);
        return r as IResult ?? Results.Ok(r);
    }

    static DatosGym CargarDatos()
    {
        using var flujo = typeof(ServidorGym).Assembly.GetManifestResourceStream("GymServer.datos.json")
            ?? throw new InvalidOperationException("Falta el recurso datos.json");
        return JsonSerializer.Deserialize<DatosGym>(flujo, new JsonSerializerOptions { PropertyNameCaseInsensitive = true })!;
    }
}

/// <summary>The seed plus what the requests changed: bookings, registered devices, rated surveys, messages.</summary>
class EstadoGym
{
    public DatosGym Datos { get; }
    readonly List<Reserva> reservas = [];
    readonly Dictionary<Guid, string?> imeis = [];
    readonly List<Encuesta> encuestas;
    readonly List<Mensaje> mensajes;
    readonly object cerrojo = new();

    public EstadoGym(DatosGym datos)
    {
        Datos = datos;
        encuestas = [.. datos.Encuestas];
        mensajes = [.. datos.Mensajes.Select(m => new Mensaje(m.Id, m.OrigenId, m.DestinoId, Ahora.AddMinutes(m.FechaMinutos), m.Leido, m.Texto))];
        foreach (var r in datos.Reservas)
        {
            var horario = datos.Cronograma.Single(h => h.Numero == r.Horario);
            if (!Corre(horario.Dias, Dia(r.Dias).DayOfWeek))
                throw new InvalidOperationException($"La reserva {r.Id} cae en un día sin la clase {r.Horario}");
            reservas.Add(new Reserva(r.Id, r.ClienteId, IdClase(horario.Numero, Dia(r.Dias)), r.EstadoReserva));
        }
    }

    public static DateTime Hoy => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
    public static DateTime Ahora { get { var n = DateTime.Now; return new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, n.Second); } }
    public static DateTime Dia(int dias) => Hoy.AddDays(dias);
    static DateTime? Dia(int? dias) => dias is int d ? Dia(d) : null;
    static bool Corre(string dias, DayOfWeek d) => dias.Contains("DLMXJVS"[(int)d]);

    public Socio? Socio(string? id) => Guid.TryParse(id, out var g) ? Datos.Socios.FirstOrDefault(s => s.Id == g) : null;
    Actividad Actividad(Guid id) => Datos.Actividades.Single(a => a.Id == id);
    string NombreDe(Guid id) => Datos.Socios.FirstOrDefault(s => s.Id == id) is { } s ? $"{s.Nombre} {s.Apellido}"
        : Datos.Profesores.FirstOrDefault(p => p.Id == id)?.NombreCompleto ?? "";

    // ---- Members ----

    public object Persona(Socio s) => new
    {
        s.Id, s.Nombre, s.Apellido, s.TipoDocumentoId, s.NroDocumento, s.CorreoElectronico, s.SexoId,
        FechaNacimiento = Dia(s.FechaNacimientoDias)
    };

    public object Registrar(Socio s, string? celularImei)
    {
        lock (cerrojo) imeis[s.Id] = celularImei;
        return new { s.Id, CelularImei = celularImei };
    }

    public object ClienteXam(Socio s)
    {
        lock (cerrojo)
        {
            var pagos = Datos.Pagos.Where(p => p.ClienteId == s.Id).ToList();
            var creditos = Creditos(s);
            return new
            {
                s.Id, s.Nombre, s.Apellido, s.TipoDocumentoId, s.NroDocumento, s.CorreoElectronico, s.SexoId,
                FechaNacimiento = Dia(s.FechaNacimientoDias),
                NombreCompleto = NombreDe(s.Id),
                s.Telefono, s.Celular,
                CelularImei = imeis.GetValueOrDefault(s.Id),
                s.SedeId, s.Foto,
                FechaAlta = Dia(s.FechaAltaDias),
                Estado = pagos.Any(p => Dia(p.VencimientoDias) >= Hoy) ? "Habilitado" : "Inhabilitado",
                Modulos = s.Modulos.Select(n => Datos.Modulos.Single(m => m.Nombre == n)).Select(m => new { m.Id, m.Nombre, m.Imagen }).ToList(),
                Reservas = reservas.Where(r => r.ClienteId == s.Id && r.Activa).Select(r =>
                {
                    var c = BuscarClase(r.ClaseId)!;
                    return new { r.Id, r.ClienteId, r.ClaseId, r.EstadoReserva, FechaReserva = c.Fecha, Actividad = Actividad(c.Horario.ActividadId).Nombre };
                }).ToList(),
                Rutinas = Array.Empty<object>(),
                Abonos = s.Abonos.Select(id => Datos.Abonos.Single(a => a.Id == id)).Select(a => new
                {
                    a.Id, a.Nombre, a.Meses, a.DiasAvisoVencimiento, a.Precio, FechaBaja = (DateTime?)null, a.EsPack,
                    Actividades = a.Actividades.Select(x => Actividad(x.ActividadId)).Select(x => new
                    {
                        x.Id, x.Nombre, x.Tipo, FechaBaja = (DateTime?)null,
                        Profesores = Datos.Profesores.Where(p => x.Profesores.Contains(p.Id)).Select(p => new { p.Id, p.NombreCompleto })
                    }),
                    Sedes = a.Sedes.Select(id => new { Id = id })
                }).ToList(),
                Pagos = pagos.Select(p => new { p.Id, FechaPago = Dia(p.FechaPagoDias), ProximoVencimiento = Dia(p.VencimientoDias), p.AbonoId }).ToList(),
                TurnosDisponibles = creditos.Sum(c => c.Restantes),
                TurnosDisponiblesLeyenda = "Turnos Disponibles: " + (creditos.Count == 0 ? "Sin turnos"
                    : string.Join(", ", creditos.Select(c => $"{Actividad(c.ActividadId).Nombre} {c.Restantes}")))
            };
        }
    }

    /// <summary>Last payment of each of the member's plans.</summary>
    IEnumerable<(Abono Abono, Pago Pago)> UltimosPagos(Socio s) => s.Abonos
        .Select(id => Datos.Abonos.Single(a => a.Id == id))
        .Select(a => (Abono: a, Pago: Datos.Pagos.Where(p => p.ClienteId == s.Id && p.AbonoId == a.Id).MaxBy(p => p.FechaPagoDias)))
        .Where(x => x.Pago is not null).Select(x => (x.Abono, x.Pago!));

    /// <summary>Credits left per bookable activity of the member's current plans (see the header).</summary>
    List<(Guid ActividadId, int Restantes)> Creditos(Socio s) =>
        [.. from x in UltimosPagos(s)
            where Dia(x.Pago.VencimientoDias) >= Hoy
            from aa in x.Abono.Actividades
            where Actividad(aa.ActividadId).Tipo == 1
            let usadas = reservas.Count(r => r.ClienteId == s.Id && r.Activa && BuscarClase(r.ClaseId) is { } c
                && c.Horario.ActividadId == aa.ActividadId && c.Fecha >= Dia(x.Pago.FechaPagoDias))
            select (aa.ActividadId, Math.Max(0, (aa.CantidadClases ?? 0) - usadas))];

    public object Alertas(Socio s) =>
        from x in UltimosPagos(s)
        let dias = (Dia(x.Pago.VencimientoDias) - Hoy).Days
        where dias >= 0 && dias <= x.Abono.DiasAvisoVencimiento
        select new { x.Abono.Nombre, Dias = dias };

    public object PagosIndex(Socio s) => Datos.Pagos.Where(p => p.ClienteId == s.Id).Select(p => new
    {
        p.Id, FechaPago = Dia(p.FechaPagoDias), NombreCompleto = NombreDe(s.Id),
        Abono = Datos.Abonos.Single(a => a.Id == p.AbonoId).Nombre, p.Importe
    });

    // ---- Surveys ----

    public object EncuestasPendientes(Socio s)
    {
        lock (cerrojo)
            return encuestas.Where(x => x.ClienteId == s.Id && x.Puntaje == 0).Select(EncuestaXam).ToList();
    }

    object EncuestaXam(Encuesta x) => new
    {
        x.Id, x.ClienteId, x.ProfesorId, ProfesorNombre = NombreDe(x.ProfesorId), Fecha = Dia(x.FechaDias), x.Puntaje, x.Comentarios
    };

    public object? Calificar(string? id, EncuestaPedido pedido)
    {
        lock (cerrojo)
        {
            var i = encuestas.FindIndex(x => Guid.TryParse(id, out var g) && x.Id == g);
            if (i < 0) return null;
            encuestas[i] = encuestas[i] with { Puntaje = pedido.Puntaje, Comentarios = pedido.Comentarios };
            return EncuestaXam(encuestas[i]);
        }
    }

    // ---- Classes and bookings ----

    public static Guid IdClase(int numero, DateTime dia) => new(dia.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + $"-0000-0000-0000-{numero:D12}");

    /// <summary>The class behind an Id built by IdClase, or null.</summary>
    Clase? BuscarClase(Guid id)
    {
        var texto = id.ToString();
        if (!DateTime.TryParseExact(texto[..8], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dia)
            || !int.TryParse(texto[24..], out var numero)) return null;
        var h = Datos.Cronograma.FirstOrDefault(x => x.Numero == numero);
        return h is null || !Corre(h.Dias, dia.DayOfWeek) || IdClase(numero, dia) != id ? null
            : new Clase(id, h, dia + TimeSpan.Parse(h.Hora, CultureInfo.InvariantCulture));
    }

    int Ocupados(Guid claseId) => reservas.Count(r => r.ClaseId == claseId && r.Activa);

    public object ClasesDelDia(DateTime dia)
    {
        lock (cerrojo)
            return Datos.Cronograma.Where(h => Corre(h.Dias, dia.DayOfWeek)).OrderBy(h => h.Hora)
                .Select(h => BuscarClase(IdClase(h.Numero, dia))!).Select(c =>
                {
                    var h = c.Horario;
                    var sala = Datos.Salas.Single(x => x.Id == h.SalaId);
                    var actividad = Actividad(h.ActividadId);
                    var profesor = Datos.Profesores.Single(p => p.Id == h.ProfesorId);
                    return new
                    {
                        c.Id,
                        sala.SedeId, Sede = Datos.Sedes.Single(x => x.Id == sala.SedeId),
                        SalaId = sala.Id, Sala = sala,
                        ActividadId = actividad.Id,
                        Actividad = new { actividad.Id, actividad.Nombre, actividad.Descripcion, FechaBaja = (DateTime?)null },
                        ProfesorId = profesor.Id, Profesor = new { profesor.Id, profesor.NombreCompleto },
                        c.Fecha, Horario = c.Fecha, h.Duracion, h.Capacidad, h.MinutosCancelacion,
                        EstadoCalendario = 0, CantidadOcupada = Ocupados(c.Id)
                    };
                }).ToList();
    }

    public IResult Reservar(ReservaPedido pedido)
    {
        lock (cerrojo)
        {
            var socio = Datos.Socios.FirstOrDefault(s => s.Id == pedido.ClienteId);
            var clase = BuscarClase(pedido.ClaseId);
            if (socio is null) return ServidorGym.Error(404, "No existe el cliente");
            if (clase is null) return ServidorGym.Error(404, "No existe la clase");
            var actividad = Actividad(clase.Horario.ActividadId);
            if (reservas.Any(r => r.ClienteId == socio.Id && r.ClaseId == clase.Id && r.Activa))
                return ServidorGym.Error(400, "Ya tenés reservada esta clase");
            if (Ocupados(clase.Id) >= clase.Horario.Capacidad)
                return ServidorGym.Error(400, "La clase no tiene lugares disponibles");
            var creditos = Creditos(socio).Where(c => c.ActividadId == actividad.Id).ToList();
            if (creditos.Count == 0)
                return ServidorGym.Error(400, $"La actividad {actividad.Nombre} no está incluida en tus abonos vigentes");
            if (creditos.Sum(c => c.Restantes) <= 0)
                return ServidorGym.Error(400, $"No tenés turnos disponibles de {actividad.Nombre}");
            var reserva = new Reserva(Guid.NewGuid(), socio.Id, clase.Id, pedido.EstadoReserva);
            reservas.Add(reserva);
            return Results.Ok(new { reserva.Id, reserva.ClienteId, reserva.ClaseId, reserva.EstadoReserva, FechaReserva = clase.Fecha, Actividad = actividad.Nombre });
        }
    }

    public IResult Anular(string? id)
    {
        lock (cerrojo)
        {
            var reserva = reservas.FirstOrDefault(r => Guid.TryParse(id, out var g) && r.Id == g && r.Activa);
            if (reserva is null) return ServidorGym.Error(404, "No existe la reserva");
            reserva.Activa = false;
            return Results.Ok(new { reserva.Id, reserva.ClienteId, reserva.ClaseId, reserva.EstadoReserva });
        }
    }

    // ---- Training, diets, measurements ----

    public object Rutinas(Socio s) => Datos.Rutinas.Where(r => r.ClienteId == s.Id || (r.ClienteId ?? Guid.Empty) == Guid.Empty).Select(r => new
    {
        r.Id, r.Nombre, FechaDesde = Dia(r.FechaDesdeDias), FechaHasta = Dia(r.FechaHastaDias), r.ClienteId,
        FechaBaja = Dia(r.FechaBajaDias), r.Observaciones,
        Ejercicios = r.Ejercicios.OrderBy(x => x.Orden).Select(x =>
        {
            var ej = Datos.Ejercicios.Single(c => c.Id == x.EjercicioId);
            return new
            {
                x.Id, x.EjercicioId, Ejercicio = new { ej.Id, ej.Link, ej.Nombre },
                Lunes = Corre(x.Dias, DayOfWeek.Monday), Martes = Corre(x.Dias, DayOfWeek.Tuesday),
                Miercoles = Corre(x.Dias, DayOfWeek.Wednesday), Jueves = Corre(x.Dias, DayOfWeek.Thursday),
                Viernes = Corre(x.Dias, DayOfWeek.Friday), Sabado = Corre(x.Dias, DayOfWeek.Saturday),
                Domingo = Corre(x.Dias, DayOfWeek.Sunday),
                x.Series, x.Orden, x.SuperSerie, EjercicioNombre = ej.Nombre
            };
        })
    });

    public object Dietas(Socio s) => Datos.Dietas.Where(d => d.ClienteId == s.Id).Select(d => new
    {
        d.Id, d.Nombre, FechaDesde = Dia(d.FechaDesdeDias), FechaHasta = Dia(d.FechaHastaDias), d.ClienteId,
        FechaBaja = Dia(d.FechaBajaDias), d.Observaciones, d.Detalle
    });

    public object Medidas(Socio s) => Datos.Medidas.Where(m => m.ClienteId == s.Id).Select(m => new
    {
        m.Id, Fecha = Dia(m.FechaDias), m.Peso, m.Altura, m.Cintura, m.Cuello, m.Cadera,
        FechaBaja = Dia(m.FechaBajaDias), m.ClienteId, m.Observaciones
    });

    // ---- Messages ----

    public object Conversacion(Guid clienteId, Guid profesorId)
    {
        lock (cerrojo)
            return mensajes.Where(m => (m.OrigenId == clienteId && m.DestinoId == profesorId) || (m.OrigenId == profesorId && m.DestinoId == clienteId))
                .OrderBy(m => m.Fecha).Select(MensajeXam).ToList();
    }

    object MensajeXam(Mensaje m) => new
    {
        m.Id, m.OrigenId, m.DestinoId,
        Origen = new { NombreCompleto = NombreDe(m.OrigenId) }, Destino = new { NombreCompleto = NombreDe(m.DestinoId) },
        m.Fecha, m.Leido, m.Texto
    };

    public IResult Enviar(MensajePedido pedido)
    {
        if (NombreDe(pedido.OrigenId) == "" || NombreDe(pedido.DestinoId) == "")
            return ServidorGym.Error(400, "El origen o el destino del mensaje no existe");
        if (string.IsNullOrWhiteSpace(pedido.Texto))
            return ServidorGym.Error(400, "El mensaje está vacío");
        // The app sends its own clock's wall time (marked UTC); it is kept as it reads.
        var fecha = pedido.Fecha is DateTime f && f != default
            ? new DateTime(f.Ticks - f.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Unspecified) : Ahora;
        var mensaje = new Mensaje(Guid.NewGuid(), pedido.OrigenId, pedido.DestinoId, fecha, pedido.Leido, pedido.Texto);
        lock (cerrojo) mensajes.Add(mensaje);
        return Results.Ok(MensajeXam(mensaje));
    }
}

// ---- Seed (datos.json) ----
record DatosGym(List<Gimnasio> Gimnasios, List<TipoDocumento> TiposDocumento, List<Modulo> Modulos, List<Sede> Sedes,
    List<Sala> Salas, List<Profesor> Profesores, List<Actividad> Actividades, List<Abono> Abonos, List<Horario> Cronograma,
    List<Socio> Socios, List<Pago> Pagos, List<ReservaSemilla> Reservas, List<Encuesta> Encuestas, List<MensajeSemilla> Mensajes,
    List<GrupoMuscular> GruposMusculares, List<Ejercicio> Ejercicios, List<Rutina> Rutinas, List<Dieta> Dietas,
    List<Medida> Medidas, List<Noticia> Noticias);
record Gimnasio(string Nombre, string Slug, string Icono, ParametrosGym Parametros);
record ParametrosGym(string BannerTurnos, string BannerEntrenamiento, string BannerEnciclopedia, string Gif,
    string FondoLogin, string TurnosEspecifico, string SucursalPath, string Color);
record TipoDocumento(Guid Id, string Nombre);
record Modulo(Guid Id, string Nombre, string Imagen, bool EsFacturable, bool EsSeleccionable);
record Sede(Guid Id, string Nombre, string Telefono, string Direccion, string Localidad, string Email,
    string HorarioLunes, string HorarioMartes, string HorarioMiercoles, string HorarioJueves, string HorarioViernes,
    string HorarioSabado, string HorarioDomingo, bool EsFranquicia, decimal? DatoFormula1, decimal? DatoFormula2, decimal? DatoFormula3);
record Sala(Guid Id, string Nombre, Guid SedeId);
record Profesor(Guid Id, string NombreCompleto, string Foto);
record Actividad(Guid Id, string Nombre, string Descripcion, int Tipo, List<Guid> Profesores);
record Abono(Guid Id, string Nombre, int Meses, int DiasAvisoVencimiento, decimal Precio, bool EsPack,
    List<ActividadAbono> Actividades, List<Guid> Sedes);
record ActividadAbono(Guid ActividadId, int? CantidadClases);
record Horario(int Numero, string Dias, string Hora, int Duracion, int Capacidad, int? MinutosCancelacion,
    Guid ActividadId, Guid SalaId, Guid ProfesorId);
record Socio(Guid Id, string Nombre, string Apellido, Guid TipoDocumentoId, string NroDocumento, string CorreoElectronico,
    Guid SexoId, int FechaNacimientoDias, string Telefono, string Celular, Guid SedeId, int FechaAltaDias, string? Foto,
    List<string> Modulos, List<Guid> Abonos);
record Pago(Guid Id, Guid ClienteId, Guid AbonoId, int FechaPagoDias, int VencimientoDias, decimal Importe);
record ReservaSemilla(Guid Id, Guid ClienteId, int Horario, int Dias, int EstadoReserva);
record Encuesta(Guid Id, Guid ClienteId, Guid ProfesorId, int FechaDias, int Puntaje, string? Comentarios);
record MensajeSemilla(Guid Id, Guid OrigenId, Guid DestinoId, int FechaMinutos, bool Leido, string Texto);
record GrupoMuscular(Guid Id, string Nombre);
record Ejercicio(Guid Id, string Nombre, string Link, Guid GrupoMuscularId, string? MusculosPrincipales,
    string? MusculosSecundarios, string? MusculosAntagonistas, string? Ejecucion, string? ErroresFrecuentes);
record Rutina(Guid Id, string Nombre, int FechaDesdeDias, int FechaHastaDias, Guid? ClienteId, int? FechaBajaDias,
    string Observaciones, List<RutinaEjercicio> Ejercicios);
record RutinaEjercicio(Guid Id, Guid EjercicioId, string Dias, int Orden, int SuperSerie, List<Serie> Series);
record Serie(Guid Id, int Series, int Repeticiones, int Tiempo, string? Segundos, string? Intensidad, string? Peso,
    string? Agarre, string? DescansoM, string? DescansoS, string? Comentario, string? Distancia);
record Dieta(Guid Id, string Nombre, int FechaDesdeDias, int FechaHastaDias, Guid ClienteId, int? FechaBajaDias,
    string Observaciones, string Detalle);
record Medida(Guid Id, int FechaDias, decimal Peso, decimal Altura, decimal Cintura, decimal Cuello, decimal Cadera,
    int? FechaBajaDias, Guid ClienteId, string Observaciones);
record Noticia(Guid Id, string Titulo, int FechaDias, string Detalle);

// ---- Runtime state and request bodies ----
record Clase(Guid Id, Horario Horario, DateTime Fecha);
record Mensaje(Guid Id, Guid OrigenId, Guid DestinoId, DateTime Fecha, bool Leido, string Texto);
class Reserva(Guid id, Guid clienteId, Guid claseId, int estadoReserva)
{
    public Guid Id { get; } = id;
    public Guid ClienteId { get; } = clienteId;
    public Guid ClaseId { get; } = claseId;
    public int EstadoReserva { get; } = estadoReserva;
    public bool Activa { get; set; } = true;
}
record RegistroPedido(string? CelularImei);
record EncuestaPedido(int Puntaje, string? Comentarios);
record ReservaPedido(Guid ClaseId, Guid ClienteId, int EstadoReserva);
record MensajePedido(Guid OrigenId, Guid DestinoId, DateTime? Fecha, bool Leido, string? Texto);
