// Stand-in for the game server: answers the client's HTTP login and Socket.IO requests from world.json.
const http = require('http');
const { Server } = require('socket.io');
const world = require('./world.json');

const server = http.createServer((req, res) => {
    if (req.method !== 'POST' || req.url !== '/api/1.0/auth/login/') {
        res.writeHead(404);
        return res.end();
    }
    let body = '';
    req.on('data', chunk => body += chunk);
    req.on('end', () => {
        const form = new URLSearchParams(body);
        const user = world.users.find(u => u.username === form.get('username') && u.password === form.get('password'));
        res.writeHead(200, { 'Content-Type': 'application/json' });
        res.end(JSON.stringify(user
            ? { success: true, message: 'Logged in', token: user.token }
            : { success: false, message: 'Wrong user name or password' }));
    });
});

new Server(server).on('connection', socket => {
    const user = world.users.find(u => u.token === socket.handshake.query.token);
    const reply = (name, data) => socket.emit(name, JSON.stringify(data));
    const items = () => ({ ItemList: world.items.map(i => ({ ...i, IsPurchased: user.purchased.includes(i._id) })) });

    socket.on('user:authenticate', () => {
        if (!user) {
            return reply('user:authenticate', { success: false, reason: 'Unknown token' });
        }
        reply('user:authenticate', { success: true });
    });
    if (!user) {
        return;
    }
    socket.on('game:gameWorld', () => reply('game:gameWorld', { user: { gold: user.gold, cash: user.cash } }));
    socket.on('game:getAllItems', () => reply('game:getAllItems', items()));
    socket.on('player:getAllLevels', () => reply('player:getAllLevels', { levelList: world.levels }));
});

server.listen(process.env.PORT || 3035, '127.0.0.1');
